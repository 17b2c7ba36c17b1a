using UnityEngine;

public class HideOnPlay : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Deactivating in Start hides the object once play begins.
        this.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
