/*
 * Holds a wave's three settings as plain fields and has no behaviour.
 */
using UnityEngine;

public class Wave : MonoBehaviour {

	public float floorDuration;
	public float maxScale;
	public float magnitude;
}
