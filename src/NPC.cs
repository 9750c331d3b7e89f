/*
 * Holds one character's dialogue data, voice clips and animator; TalkToMe, called when the player
 * arrives, opens the conversation with this NPC and switches to its music snapshot.
 */
using UnityEngine;
using UnityEngine.Audio;

public class NPC : MonoBehaviour {
	public string charName;
	public Vector3 playerPoint;
	public AudioClip[] voices;
	public int charsPerUpdate;
	public AudioMixerSnapshot snapShot;
	public Animator myAnim;
	public GameObject subIn;
	public ConversationController.ConvoChunk[] allChunks;
	// Use this for initialization
	void Start () {
	
	}

	public void TalkToMe(){
		ConversationController.instance.StartConvo (this);
		MusicController.instance.ChangeTrack (snapShot);
	}
}
