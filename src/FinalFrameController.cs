using UnityEngine;
using UnityEngine.Audio;

public class FinalFrameController : MonoBehaviour {
	public AudioMixerSnapshot endSnap;
	public float transitionTime;
	/// <summary>
	/// Runs each time the object is switched on, moving the mixer to the end mix.
	/// </summary>
	void OnEnable(){
		endSnap.TransitionTo (transitionTime);
	}
	

	// Update is called once per frame
	void Update () {
	
	}
}
