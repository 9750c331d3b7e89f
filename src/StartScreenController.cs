/*
 * Runs the start screen: the first click fires the GO animation, and once the animator reaches the
 * StartScreenDone state a further click loads the scene at build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartScreenController : MonoBehaviour {
	public float timeBeforeExit;
	public Animator myAnim;
	bool leaving;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// This check comes before the first-click branch below, so the click that sets leaving
		// cannot also load the next scene in the same frame.
		if (leaving) {

			if (myAnim.GetCurrentAnimatorStateInfo(0).IsName ("StartScreenDone")) {
				if (Input.GetMouseButtonDown (0)) {
					GoToNextLevel ();
				}
			}
		}
		if (Input.GetMouseButtonDown (0)) {
			if (!leaving) {
				myAnim.SetTrigger ("GO");
				leaving = true;
			}
		}
	}

	void GoToNextLevel(){
		SceneManager.LoadScene (1);
	}
}
