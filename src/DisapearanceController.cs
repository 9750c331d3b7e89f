/*
 * Fades a full-screen black image in over removeTime seconds, then destroys the given NPC,
 * activates its replacement object if there is one, and fades back out. DisapearMe starts the
 * sequence and locks player movement until the screen is fully black.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisapearanceController : MonoBehaviour {
	public static DisapearanceController instance;
	public Image blackScreen;
	bool isRemoving;
	GameObject removeThis;
	GameObject subIn;
	float removeClock;
	public float removeTime;

	void Awake(){
		instance = this;
	}

	// Update is called once per frame
	void Update () {
		if (isRemoving) {
			removeClock += Time.deltaTime;
			Color col = blackScreen.color;
			// Alpha follows the elapsed fraction: with removeTime 2, alpha is 0.5 after 1 second.
			col.a = removeClock / removeTime;
			blackScreen.color = col;
			if (removeClock > removeTime) {
				PlayerController.instance.canMove = true;
				isRemoving = false;
				Destroy (removeThis);
				if (subIn != null) {
					subIn.SetActive (true);
					subIn = null;
				}
			}
		} else {
			// removeClock ends just above removeTime, so the fade-out takes about as long going
			// back down, and the image is hidden once the clock drops below zero.
			if (removeClock > 0) {
				removeClock -= Time.deltaTime;
				Color col = blackScreen.color;
				col.a = removeClock / removeTime;
				blackScreen.color = col;
				if (removeClock < 0) {
					blackScreen.gameObject.SetActive (false);
				}
			}
		}
	}

	public void DisapearMe(NPC npc){
		PlayerController.instance.canMove = false;
		subIn = npc.subIn;
		blackScreen.gameObject.SetActive (true);
		isRemoving = true;
		removeThis = npc.gameObject;
	}
}
