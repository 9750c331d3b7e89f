// Stands in for the scenes that the Unity editor would hold: scene 0, the start screen, and scene 1,
// the game, built in code with every field set as a designer sets it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Chunk = ConversationController.ConvoChunk;
using Info = ConversationController.SecretInfo;

public static class Scenes {
	/// <summary>
	/// The player's ray mask takes layers 8 and 9, which is 768 as a bit mask. Layer 2 is left out
	/// of that mask and of the default raycast mask, so such a ray never hits the jetty trigger.
	/// </summary>
	public const int groundLayer = 8, npcLayer = 9, ignoreRaycastLayer = 2;
	/// <summary>
	/// These are set each time a scene builds, and Host and the tests reach the objects through
	/// them; after a load they may still point at objects of the scene before.
	/// </summary>
	public static Animator intro;
	public static PlayerController player;
	public static CameraController cam;
	public static NPC tim, kenny;
	public static GameObject finalFrame;
	public static ConversationController convo;
	public static AudioMixer mixer;
	public static Image blackScreen;
	public static GamePauser pauser;
	public static Scrollbar scrollbar;
	public static ScrollBarButton up, down;

	/// <summary>
	/// The new component's Awake waits for the next Engine.Step.
	/// </summary>
	static T Make<T> (string name, float x = 0f) where T : Component {
		GameObject go = new GameObject (name);
		go.transform.position = new Vector3 (x, 0f, 0f);
		return go.AddComponent<T> ();
	}

	static Collider Box (GameObject go, float width, float height, int layer) {
		go.layer = layer;
		Collider box = go.AddComponent<Collider> ();
		box.size = new Vector3 (width, height, 1f);
		return box;
	}

	static AudioClip [] Clips (string name, float length) {
		return new [] { new AudioClip (name + "1", length), new AudioClip (name + "2", length), new AudioClip (name + "3", length) };
	}

	/// <summary>
	/// Needs mixer set first. TransitionTo writes the snapshot into mixer.snapshot, whose name the
	/// screen shows.
	/// </summary>
	static AudioMixerSnapshot Snapshot (string name) {
		return new AudioMixerSnapshot { name = name, audioMixer = mixer };
	}

	static Chunk Ask (string question, string reply, Info recieved, params Info [] needed) {
		return new Chunk { question = question, reply = reply, recievedInfo = recieved, neededInfo = needed };
	}

	public static void StartScreen () {
		StartScreenController start = Make<StartScreenController> ("StartScreen");
		start.myAnim = intro = start.gameObject.AddComponent<Animator> ();
		// The GO trigger reaches StartScreenDone after 2 s of game time. In the first test a click
		// 1 s after it still leaves scene 0, and one 2.5 s after it loads scene 1.
		intro.transitions ["GO"] = ("StartScreenDone", 2f);
	}

	public static void Game () {
		mixer = new AudioMixer { name = "Music" };
		mixer.snapshot = Snapshot ("Default");
		MusicController music = Make<MusicController> ("Music");
		music.mixer = mixer;
		music.transitionSpeed = 1f;

		player = Make<PlayerController> ("Player");
		player.canMove = true;
		player.speed = 4f;
		player.lMask = new LayerMask { value = 1 << groundLayer | 1 << npcLayer };
		player.myAnim = player.gameObject.AddComponent<Animator> ();
		player.stepPlayer = player.gameObject.AddComponent<AudioSource> ();
		player.footStepWood = Clips ("wood", 0.4f);
		player.footStepGrass = Clips ("grass", 0.4f);
		Box (player.gameObject, 1f, 2f, 0);

		cam = Make<CameraController> ("Main Camera");
		// The ray starts at the camera plus the click point and runs along +z. So "click 5 -2"
		// with the camera at x 0 starts at (5, -2, -10) and meets the ground box, which spans y -3
		// to -1.
		cam.transform.position = new Vector3 (0f, 0f, -10f);
		cam.gameObject.AddComponent<Camera> ();
		cam.followThis = player.transform;
		// The tests expect the camera to close this fraction of its gap to the player each frame.
		cam.cameraCatchUpSpeed = 0.1f;

		Box (new GameObject ("Ground"), 200f, 2f, groundLayer).transform.position = new Vector3 (0f, -2f, 0f);
		// The jetty box spans x 9 to 15, so the player's 1-wide box overlaps it once the player
		// passes x 8.5; the step test expects wood clips there.
		GameObject jetty = new GameObject ("Jetty") { tag = "WoodArea" };
		jetty.transform.position = new Vector3 (12f, 0f, 0f);
		Box (jetty, 6f, 4f, ignoreRaycastLayer).isTrigger = true;

		Chunk bye = Ask ("Bye.", "", Info.None);
		bye.endConvo = true;
		Chunk helicopter = Ask ("Who do you owe?", "Kenny. I crashed his helicopter.", Info.Helicopter, Info.TimOwes);
		helicopter.stinger = true;
		Chunk confess = Ask ("Kenny knows.", "Then I have nothing more to say.", Info.TimCrimes, Info.HelicopterAccident);
		confess.endMe = true;
		// Tim stands at x -8 with his player point 2 to the side, so the tests expect the player
		// to stop at -6; Kenny's -2 from 16 gives 14.
		tim = Person ("Tim", -8f, 2f, Ask ("Who are you?", "I'm Tim. I owe money.", Info.TimOwes), helicopter, confess, bye);

		Chunk leave = Ask ("Time to go, Kenny.", "", Info.kennyGone, Info.HelicopterAccident);
		leave.playEndAnim = true;
		kenny = Person ("Kenny", 16f, -2f, Ask ("Nice weather.", "Is it?", Info.None), Ask ("Your helicopter?", "Tim crashed it.", Info.HelicopterAccident, Info.Helicopter), leave, bye);
		finalFrame = new GameObject ("FinalFrame");
		// Stays hidden until Kenny's ending, after which the tests expect it active.
		finalFrame.SetActive (false);
		FinalFrameController frame = finalFrame.AddComponent<FinalFrameController> ();
		frame.endSnap = Snapshot ("End");
		frame.transitionTime = 2f;
		kenny.subIn = finalFrame;

		convo = Make<ConversationController> ("Conversation");
		// Learnt facts start empty on every load of scene 1; the tests add facts here to unlock
		// chunks early.
		convo.learntInfo = new List<Info> ();
		convo.continueChunk = Ask ("Leave.", "", Info.None);
		convo.continueChunk.endConvo = true;
		convo.voiceBox = convo.gameObject.AddComponent<AudioSource> ();
		convo.defaultSnapshot = mixer.snapshot;
		convo.scrollsRect = Make<ScrollRect> ("Options");
		convo.scrollsRect.gameObject.SetActive (false);
		convo.contentHolder = new GameObject ("Content").transform;
		convo.nameLabel = Make<Text> ("NameLabel");
		convo.bubble = new GameObject ("Bubble");
		convo.bubble.SetActive (false);
		convo.replyText = convo.bubble.AddComponent<Text> ();
		convo.button = Make<ConversationButton> ("OptionButton");
		// Object.Instantiate in the stub remaps fields that point at the original's own
		// components, so a copy of this button gets its own Text as myText.
		convo.button.myText = convo.button.gameObject.AddComponent<Text> ();

		DisapearanceController fader = Make<DisapearanceController> ("Fader");
		fader.removeTime = 1.5f;
		fader.blackScreen = blackScreen = Make<Image> ("BlackScreen");
		blackScreen.gameObject.SetActive (false);

		pauser = Make<GamePauser> ("Pauser");
		pauser.menuPanel = new GameObject ("PauseMenu");
		pauser.menuPanel.SetActive (false);

		scrollbar = Make<Scrollbar> ("Scrollbar");
		// Steps of 0.25 from 1 reach 0 after four presses of down, and the setter clamps anything
		// past either end.
		scrollbar.value = 1f;
		up = Make<ScrollBarButton> ("Up");
		up.moveBy = 0.25f;
		up.scroller = scrollbar;
		down = Make<ScrollBarButton> ("Down");
		down.moveBy = -0.25f;
		down.scroller = scrollbar;
	}

	/// <summary>
	/// The snapshot is named after the NPC, and the tests expect the mixer to show that name while
	/// the talk is open.
	/// </summary>
	static NPC Person (string name, float x, float standOff, params Chunk [] chunks) {
		NPC npc = Make<NPC> (name, x);
		Box (npc.gameObject, 1f, 2f, npcLayer);
		npc.charName = name;
		npc.playerPoint = new Vector3 (standOff, 0f, 0f);
		npc.voices = Clips (name.ToLower (), 0.2f);
		npc.charsPerUpdate = 2;
		npc.snapShot = Snapshot (name);
		npc.myAnim = npc.gameObject.AddComponent<Animator> ();
		npc.allChunks = chunks;
		return npc;
	}
}
