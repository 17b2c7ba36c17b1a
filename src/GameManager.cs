using UnityEngine;

public class GameManager : MonoBehaviour {

	public bool win;
	public bool lose;

	// LevelSelect switches this object off and on, so a new level starts neither won nor lost.
	void OnEnable () {
		win = false;
		lose = false;
	}
}
