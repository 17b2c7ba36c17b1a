/*
 * An empty behaviour that adds no fields or methods of its own.
 */
using UnityEngine;

public class Pole : MonoBehaviour {
}
