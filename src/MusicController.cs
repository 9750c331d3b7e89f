/*
 * Switches the audio mixer to a given snapshot, blending over transitionSpeed seconds; the static
 * instance lets NPCs and the conversation panel call it.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MusicController : MonoBehaviour {
	public AudioMixer mixer;
	float transitionClock;

	public static MusicController instance;
	AudioMixerSnapshot transitioningInSnap;
	public float transitionSpeed;
	AudioMixerSnapshot currentSnap;
	bool transition;

	void Awake(){
		instance = this;
	}

	void Update () {
		
	}

	public void ChangeTrack(AudioMixerSnapshot snapshot){
		snapshot.TransitionTo (transitionSpeed);	
	}
}
