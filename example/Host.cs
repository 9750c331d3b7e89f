// Does the Unity player's part for the game: builds the scenes, feeds the mouse and the UI buttons
// from standard input, steps frames and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host {
	/// <summary>
	/// Each step advances game time by 0.05 s, so a wait of S seconds runs S / 0.05 frames,
	/// rounded: wait 1.5 gives 30 frames, and wait 0.02 rounds to none.
	/// </summary>
	public const float frame = 0.05f;
	const string usage = "commands: click X Y | press option N | press pause | press quit | press up | press down | wait S";

	/// <summary>
	/// Time.timeScale and Application.quitting are static and outlive a load, so each start sets
	/// them back. The order of the builders makes scene 0 the start screen and scene 1 the game.
	/// </summary>
	public static void Start (int scene) {
		Time.timeScale = 1f;
		Application.quitting = false;
		SceneManager.builders = new Action [] { Scenes.StartScreen, Scenes.Game };
		SceneManager.LoadScene (scene);
		// One step gives the new components Awake, OnEnable, Start and a first Update before any
		// command reads the screen.
		Engine.Step (frame);
	}

	/// <summary>
	/// Runs one command, steps its frames and returns the screen.
	/// </summary>
	public static string Run (string command) {
		// The appended empty word lets one-word commands index word [1]. A bare press keys the
		// switch as "press " and falls to usage, and a bare wait fails to parse and also gives
		// usage.
		string [] word = command.Split (' ', StringSplitOptions.RemoveEmptyEntries).Append ("").ToArray ();
		int frames = 1;
		try {
			// Scene 0 builds none of the buttons, and the Scenes fields may still hold objects of
			// an earlier game load, so presses stop here.
			if (word [0] == "press" && SceneManager.current == 0) {
				return "no buttons on the start screen";
			}
			// Only press keeps its second word in the key, so "click 3 4" becomes "click " and
			// "press option 2" becomes "press option".
			switch (word [0] + " " + (word [0] == "press" ? word [1] : "")) {
			case "click ":
				Input.mousePosition = new Vector3 (Number (word [1]), Number (word [2]), 0f);
				// Down and up land in the same frame, which makes one command a whole click;
				// Engine.Step clears both at its end.
				Input.mouseDown = Input.mouseUp = true;
				break;
			case "wait ":
				frames = (int)Math.Round (Number (word [1]) / frame);
				break;
			case "press option":
				// Options count from 1; a number of 0 or one past the last button throws
				// ArgumentOutOfRangeException and ends in usage.
				Scenes.convo.contentHolder.children [int.Parse (word [2]) - 1].GetComponent<ConversationButton> ().ClickedOn ();
				break;
			case "press pause":
				Scenes.pauser.Pause ();
				break;
			case "press quit":
				Scenes.pauser.KillApp ();
				return "bye";
			case "press up":
				Scenes.up.Clicked ();
				break;
			case "press down":
				Scenes.down.Clicked ();
				break;
			default:
				return usage;
			}
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentOutOfRangeException) {
			return usage;
		}
		for (int i = 0; i < frames; i++) {
			Engine.Step (frame);
		}
		return Screen ();
	}

	static float Number (string word) {
		return float.Parse (word, CultureInfo.InvariantCulture);
	}

	static string N (float value) {
		return value.ToString ("0.00", CultureInfo.InvariantCulture);
	}

	static string Anim (Animator anim) {
		return string.Concat (anim.bools.Select (b => ", " + b.Key + (b.Value ? " on" : " off"))) + (anim.lastTrigger == null ? "" : ", trigger " + anim.lastTrigger);
	}

	public static string Screen () {
		if (SceneManager.current == 0) {
			return "scene 0 | start screen, intro " + Scenes.intro.state + Anim (Scenes.intro);
		}
		PlayerController player = Scenes.player;
		AudioSource step = player.stepPlayer;
		string screen = "scene 1 | player x " + N (player.transform.position.x) + " facing " + (player.transform.localScale.x < 0 ? "right" : "left")
			+ Anim (player.myAnim) + ", step " + (step.isPlaying ? step.clip.name : "-") + " | camera x " + N (Scenes.cam.transform.position.x) + "\n";
		// Only NPCs still in the scene list are shown, so an NPC removed by Object.Destroy drops
		// out of the screen.
		foreach (NPC npc in new [] { Scenes.tim, Scenes.kenny }.Where (n => GameObject.scene.Contains (n.gameObject))) {
			screen += npc.charName + " x " + N (npc.transform.position.x) + Anim (npc.myAnim) + " | ";
		}
		screen += Scenes.finalFrame.activeSelf ? "final frame shown" : "";
		ConversationController convo = Scenes.convo;
		if (convo.scrollsRect.gameObject.activeSelf) {
			screen += "\ntalk " + convo.nameLabel.text + string.Concat (convo.contentHolder.children.Select ((b, i) => " | " + (i + 1) + " " + b.GetComponent<UnityEngine.UI.Text> ().text));
		}
		if (convo.bubble.activeSelf) {
			screen += "\nbubble: " + convo.replyText.text;
		}
		return screen + "\n" + (Scenes.blackScreen.gameObject.activeSelf ? "black " + N (Scenes.blackScreen.color.a) + " | " : "")
			+ "music " + Scenes.mixer.snapshot.name + " | paused " + (Time.timeScale == 0 ? "yes" : "no") + " | scroll " + N (Scenes.scrollbar.value);
	}

	static void Main () {
		Start (0);
		Console.WriteLine (usage + "\n" + Screen ());
		string line;
		while (!Application.quitting && (line = Console.ReadLine ()) != null) {
			Console.WriteLine (Run (line));
		}
	}
}
