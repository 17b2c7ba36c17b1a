using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds no behaviour; both lifecycle methods are empty.
/// </summary>
public class Background : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}
}
