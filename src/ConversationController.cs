/*
 * Runs the dialogue panel: StartConvo opens it for an NPC and turns into buttons the chunks whose
 * needed info has all been learnt, and each button's click comes back to SelectOption.
 * SelectOption records the chunk's received info, then either closes the conversation (optionally
 * handing the NPC to the disappearance fade) or shows the reply and rebuilds the button list, so
 * newly learnt info can unlock more choices. Replies are typed out letter by letter in Update,
 * paced by the NPC's voice clips, and a mouse click finishes the text at once. Awake sets the
 * static instance so other scripts can call it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Audio;

public class ConversationController : MonoBehaviour {
	public ScrollRect scrollsRect;
	public Transform contentHolder;
	public static ConversationController instance;
	/// <summary>
	/// Grows with every chosen chunk, duplicates included; availability checks only ask whether
	/// each needed entry is present.
	/// </summary>
	public List<SecretInfo> learntInfo;
	public ConvoChunk continueChunk;
	public ConversationButton button;
	public Text replyText;
	public GameObject bubble;
	/// <summary>
	/// Holds the spawned choice objects, which are destroyed and cleared whenever the list is
	/// rebuilt or the conversation closes; it is created in Start, so StartConvo relies on Start
	/// having run.
	/// </summary>
	List<GameObject> buttons;
	NPC currentNPC;
	public AudioSource voiceBox;
	public AudioMixerSnapshot defaultSnapshot;
	public Text nameLabel;

	void Awake(){
		instance = this;
	}

	// Use this for initialization
	void Start () {
		buttons = new List<GameObject> ();
	}

	public void StartConvo(NPC npc){
		nameLabel.text = npc.charName;
		currentNPC = npc;
		currentNPC.myAnim.SetBool ("Talking", true);
		scrollsRect.gameObject.SetActive (true);
		PlayerController.instance.canMove = false;

		// A chunk with an empty neededInfo array is always listed; otherwise every entry must
		// already be learnt, e.g. needing {Debt, Toupee} with only Debt learnt hides it.
		for (int i = 0; i < npc.allChunks.Length; i++) {
			bool goodToAdd = true;
			for (int j = 0; j < npc.allChunks [i].neededInfo.Length; j++) {
				if (!learntInfo.Contains (npc.allChunks [i].neededInfo [j])) {
					goodToAdd = false;
				}
			}
			if (goodToAdd) {
				ConversationButton newbutton = Instantiate (button);
				newbutton.SetUp (npc.allChunks [i]);
				newbutton.ChoiceSelected += SelectOption;
				newbutton.transform.parent = contentHolder;
				buttons.Add (newbutton.gameObject);
			}
		}
	}

	void SelectOption(ConvoChunk chunkToUse){
		learntInfo.Add (chunkToUse.recievedInfo);
		// playEndAnim also closes the conversation, and after the panel is torn down it
		// additionally fades the NPC out.
		if (chunkToUse.endConvo || chunkToUse.playEndAnim) {
			currentNPC.myAnim.SetBool ("Talking", false);
			MusicController.instance.ChangeTrack(defaultSnapshot);
			bubble.SetActive (false);
			scrollsRect.gameObject.SetActive (false);
			PlayerController.instance.canMove = true;
			for (int j = 0; j < buttons.Count; j++) {
				Destroy (buttons [j]);
			}
			buttons.Clear ();
			if (chunkToUse.playEndAnim) {
				DisapearanceController.instance.DisapearMe (currentNPC);
			}

		} else {
			if (chunkToUse.stinger) {
				currentNPC.myAnim.SetTrigger ("Sting");
			}
			SetText (chunkToUse.reply);
			bubble.SetActive (true);

			if (chunkToUse.endMe) {
				// From here on this NPC offers only continueChunk, because its chunk array is
				// replaced before the list below is rebuilt from it.
				currentNPC.allChunks = new ConvoChunk[]{ continueChunk };

			}


			for (int j = 0; j < buttons.Count; j++) {
				Destroy (buttons [j]);
			}
			buttons.Clear ();
			for (int i = 0; i < currentNPC.allChunks.Length; i++) {
				bool goodToAdd = true;
				for (int j = 0; j < currentNPC.allChunks [i].neededInfo.Length; j++) {
					if (!learntInfo.Contains (currentNPC.allChunks [i].neededInfo [j])) {
						goodToAdd = false;
					}
				}
				if (goodToAdd) {
					ConversationButton newbutton = Instantiate (button);
					newbutton.SetUp (currentNPC.allChunks [i]);
					newbutton.ChoiceSelected += SelectOption;
					newbutton.transform.parent = contentHolder;
					buttons.Add (newbutton.gameObject);
				}
			}
		}
	}

	public float updateTime;
	float updateClock;
	bool writingText;
	char [] makeThisText;
	int textLetterUpTo;
	string lastStringUsed = string.Empty;

	void SetText(string s){
		// Passing the same reply string again leaves the current text and typing state untouched
		// instead of restarting them.
		if (s == lastStringUsed) {
			return;
		}
		lastStringUsed = s;
		makeThisText = s.ToCharArray ();
		writingText = true;
		replyText.text = string.Empty;
		textLetterUpTo = 0;
		updateClock = 0;
	}

	int lastClip;

	// Update is called once per frame
	void Update () {
		if (writingText) {
			// A click completes the reply at once and plays a single voice clip.
			if (Input.GetMouseButtonDown (0)) {
				for (int i = textLetterUpTo; i < makeThisText.Length; i++) {
					replyText.text += makeThisText [i];
					textLetterUpTo = i+1;
				}
				writingText = false;
				textLetterUpTo = 0;


				// Picks a clip other than the last one (a lone clip plays again); from 2 clips at
				// index 1, it steps to 2 then back to 0.
				int clipPlay = UnityEngine.Random.Range (0, currentNPC.voices.Length);
				if (clipPlay == lastClip) {
					clipPlay++;
					if (clipPlay >= currentNPC.voices.Length) {
						clipPlay = Math.Max (0, clipPlay - 2);

					}
				}

				voiceBox.clip = currentNPC.voices [clipPlay];
				lastClip = clipPlay;
				voiceBox.Play ();
			}
			// Letters only advance once the previous voice clip has finished, so the typing speed
			// follows the lengths of the clips.
			if (!voiceBox.isPlaying) {



				int clipPlay = UnityEngine.Random.Range (0, currentNPC.voices.Length);
				if (clipPlay == lastClip) {
					clipPlay++;
					if (clipPlay >= currentNPC.voices.Length) {
						clipPlay = Math.Max (0, clipPlay - 2);

					}
				}

				voiceBox.clip = currentNPC.voices [clipPlay];
				lastClip = clipPlay;
				voiceBox.Play ();
				// The <= adds charsPerUpdate + 1 letters per step: with 2, three letters appear
				// each time a clip ends, and the bounds check stops at the end of the text.
				for (int i = 0; i <= currentNPC.charsPerUpdate; i++) {
					if (!(textLetterUpTo >= makeThisText.Length)) {
						replyText.text += makeThisText [textLetterUpTo];
						textLetterUpTo++;

					}
				}
				updateClock = 0;
				// Once every letter is shown, typing stops and no further clip is started for this
				// reply.
				if (textLetterUpTo >= makeThisText.Length) {
					writingText = false;
					textLetterUpTo = 0;

				}
			}
		}


	}

	/// <summary>
	/// One selectable line: question labels the button, reply is typed into the bubble, and the
	/// flags choose which branch of SelectOption runs.
	/// </summary>
	[Serializable]
	public struct ConvoChunk{
		public string question;
		public string reply;
		public SecretInfo [] neededInfo;
		public SecretInfo recievedInfo;
		public bool stinger;
		public bool endConvo;
		public bool endMe;
		public bool playEndAnim;
	}

	public enum SecretInfo{
		None,
		GoodOldDays,
		Propaganda,
		ChemTrails,
		Barrels,
		Cocktail,
		Angalnesia,
		DarkLord,
		Umsur,
		Chars,
		Debt,
		WebHabbits,
		Rumblr,
		MyLittleLlama,
		StumpAndTim,
		Communists,
		Toupee,
		Spider,
		TimCrimes,
		Hobby,
		HelicopterAccident,
		Helicopter,
		Present,
		CleanUp,
		fullName,
		TimFather,
		TimOwes,
		timGone,
		stumpGone,
		kennyGone,
		mikeGone
	}
}
