/*
 * Toggles pause: each Pause call switches between frozen time with the menu shown and normal speed
 * with the menu hidden, and KillApp quits the application.
 */
using UnityEngine;

public class GamePauser : MonoBehaviour {
	bool paused;
	public GameObject menuPanel;

	// Use this for initialization
	void Start () {
	
	}
	
	public void Pause(){
		paused = !paused;
		if (paused) {
			Time.timeScale = 0;

			menuPanel.SetActive (true);
		} else {
			Time.timeScale = 1;

			menuPanel.SetActive (false);
		}
	}

	public void KillApp(){
		Application.Quit ();
	}

}
