/*
 * Plays the game through Host.Run commands as a user would, starting each test with Host.Start and
 * then asserting on the objects that the Scenes fields hold. Clicks are given relative to the
 * camera, because the stub's ray starts at the camera's position plus the click point. Most tests
 * start in scene 1 directly; the first one walks through the start screen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Info = ConversationController.SecretInfo;

// The engine's stand-in keeps its scene in static state, so tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests {
	static float PlayerX { get { return Scenes.player.transform.position.x; } }

	/// <summary>
	/// Returns the button labels in child order, which is the order that press option counts from
	/// 1.
	/// </summary>
	static string [] Options () {
		return Scenes.convo.contentHolder.children.Select (b => b.GetComponent<Text> ().text).ToArray ();
	}

	/// <summary>
	/// A question not on offer gives index -1 and so press option 0, which Host answers with its
	/// usage text without stepping a frame.
	/// </summary>
	static void Choose (string question) {
		Host.Run ("press option " + (Array.IndexOf (Options (), question) + 1));
	}

	/// <summary>
	/// Subtracting the camera's x makes the ray start at the NPC's x. A y of 0 falls within the
	/// NPC's box (y -1 to 1) and above the ground (y -3 to -1). The 5 s wait, 100 frames, covers
	/// the walk and the opening of the talk.
	/// </summary>
	static void TalkTo (NPC npc) {
		Host.Run ("click " + (npc.transform.position.x - Scenes.cam.transform.position.x).ToString (CultureInfo.InvariantCulture) + " 0");
		Host.Run ("wait 5");
	}

	[Fact]
	public void StartScreenClickStartsIntroAndOnlyAClickAfterItLoadsTheGame () {
		Host.Start (0);
		Host.Run ("click 0 0");
		Assert.Equal ("GO", Scenes.intro.lastTrigger);
		Host.Run ("wait 1");
		Host.Run ("click 0 0");
		Assert.Equal (0, SceneManager.current);
		Host.Run ("wait 1.5");
		Host.Run ("click 0 0");
		Assert.Equal (1, SceneManager.current);
		Assert.Contains (Scenes.player.gameObject, GameObject.scene);
	}

	[Fact]
	public void ClickOnGroundWalksAtConstantSpeedAndAClickOnNothingDoesNot () {
		Host.Start (1);
		Host.Run ("click 0.3 0");
		Host.Run ("wait 0.5");
		Assert.Equal (0f, PlayerX);
		Host.Run ("click 5 -2");
		Assert.Equal (-1f, Scenes.player.transform.localScale.x);
		Assert.True (Scenes.player.myAnim.bools ["Walking"]);
		Host.Run ("wait 0.5");
		Assert.Equal (2f, PlayerX, 2);
		Host.Run ("wait 1");
		Assert.Equal (5f, PlayerX, 2);
		Assert.Equal (0f, Scenes.player.transform.position.y);
		Assert.False (Scenes.player.myAnim.bools ["Walking"]);
		Host.Run ("click 0 5");
		Host.Run ("wait 1");
		Assert.Equal (5f, PlayerX, 2);
		Host.Run ("click -3 -2");
		Assert.Equal (1f, Scenes.player.transform.localScale.x);
	}

	[Fact]
	public void StepsSoundOfGrassThenOfWoodInsideTheWoodArea () {
		Host.Start (1);
		Host.Run ("click 12 -2");
		Host.Run ("wait 0.5");
		Assert.StartsWith ("grass", Scenes.player.stepPlayer.clip.name);
		Host.Run ("wait 2.8");
		Assert.StartsWith ("wood", Scenes.player.stepPlayer.clip.name);
	}

	[Fact]
	public void CameraClosesAFixedFractionOfTheGapEachFrame () {
		// Reads the camera after the click's own frame, then checks one more frame against the 0.1
		// catch-up set in Scenes.
		Host.Start (1);
		Host.Run ("click 5 -2");
		float before = Scenes.cam.transform.position.x;
		Host.Run ("wait 0.05");
		Assert.Equal (before + (PlayerX - before) * 0.1f, Scenes.cam.transform.position.x, 4);
	}

	[Fact]
	public void ClickOnNPCWalksToItAndOpensTheTalkWithOnlyTheOptionsItsInfoAllows () {
		Host.Start (1);
		TalkTo (Scenes.tim);
		Assert.Equal (-6f, PlayerX, 2);
		Assert.Equal ("Tim", Scenes.convo.nameLabel.text);
		Assert.True (Scenes.tim.myAnim.bools ["Talking"]);
		Assert.Equal ("Tim", Scenes.mixer.snapshot.name);
		Assert.Equal (new [] { "Who are you?", "Bye." }, Options ());
		Host.Run ("click 3 -2");
		Host.Run ("wait 1");
		Assert.Equal (-6f, PlayerX, 2);
	}

	[Fact]
	public void ChoosingLearnsTheFactTypesTheReplyAndUnlocksOptions () {
		Host.Start (1);
		TalkTo (Scenes.tim);
		Choose ("Who are you?");
		Assert.Contains (Info.TimOwes, Scenes.convo.learntInfo);
		Assert.Equal ("I'm", Scenes.convo.replyText.text);
		Assert.Equal (new [] { "Who are you?", "Who do you owe?", "Bye." }, Options ());
		Host.Run ("click 0 0");
		Assert.Equal ("I'm Tim. I owe money.", Scenes.convo.replyText.text);
		Choose ("Who do you owe?");
		Assert.Equal ("Sting", Scenes.tim.myAnim.lastTrigger);
	}

	[Fact]
	public void VoiceClipNeverRepeatsTwiceInARow () {
		Host.Start (1);
		TalkTo (Scenes.tim);
		List<AudioClip> played = new List<AudioClip> ();
		foreach (string question in new [] { "Who are you?", "Who do you owe?", "Who are you?" }) {
			Choose (question);
			played.Add (Scenes.convo.voiceBox.clip);
			for (int i = 0; i < 60; i++) {
				string typed = Scenes.convo.replyText.text;
				Host.Run ("wait 0.05");
				if (Scenes.convo.replyText.text != typed) {
					played.Add (Scenes.convo.voiceBox.clip);
				}
			}
		}
		Assert.Equal (25, played.Count);
		Assert.All (played.Skip (1).Zip (played), pair => Assert.NotSame (pair.First, pair.Second));
		Scenes.tim.voices = new [] { played [0] };
		Choose ("Who do you owe?");
		Host.Run ("wait 3");
		Assert.Equal ("Kenny. I crashed his helicopter.", Scenes.convo.replyText.text);
	}

	[Fact]
	public void EndConvoClosesTheTalkAndFreesThePlayer () {
		Host.Start (1);
		TalkTo (Scenes.tim);
		Choose ("Bye.");
		Assert.False (Scenes.convo.bubble.activeSelf);
		Assert.False (Scenes.convo.scrollsRect.gameObject.activeSelf);
		Assert.False (Scenes.tim.myAnim.bools ["Talking"]);
		Assert.Equal ("Default", Scenes.mixer.snapshot.name);
		Host.Run ("click 3 -2");
		Host.Run ("wait 1");
		Assert.True (PlayerX > -6f);
	}

	[Fact]
	public void EndMeLeavesOnlyTheContinueChunkInThisAndLaterTalks () {
		Host.Start (1);
		Scenes.convo.learntInfo.Add (Info.HelicopterAccident);
		TalkTo (Scenes.tim);
		Choose ("Kenny knows.");
		Assert.Equal (new [] { "Leave." }, Options ());
		Choose ("Leave.");
		TalkTo (Scenes.tim);
		Assert.Equal (new [] { "Leave." }, Options ());
	}

	[Fact]
	public void PlayEndAnimFadesOutTheNPCAndShowsTheFinalFrame () {
		Host.Start (1);
		Scenes.convo.learntInfo.Add (Info.HelicopterAccident);
		TalkTo (Scenes.kenny);
		Choose ("Time to go, Kenny.");
		Assert.False (Scenes.convo.scrollsRect.gameObject.activeSelf);
		Assert.True (Scenes.blackScreen.gameObject.activeSelf);
		Host.Run ("wait 0.7");
		Assert.InRange (Scenes.blackScreen.color.a, 0.4f, 0.6f);
		Host.Run ("click -5 -2");
		Assert.Equal (14f, PlayerX, 2);
		Host.Run ("wait 1");
		Assert.DoesNotContain (Scenes.kenny.gameObject, GameObject.scene);
		Assert.True (Scenes.finalFrame.activeSelf);
		Assert.Equal ("End", Scenes.mixer.snapshot.name);
		Host.Run ("wait 1.5");
		Assert.False (Scenes.blackScreen.gameObject.activeSelf);
		Host.Run ("click -5 -2");
		Host.Run ("wait 0.5");
		Assert.True (PlayerX < 14f);
	}

	[Fact]
	public void PauseStopsTimeAndShowsTheMenuUntilPressedAgainAndQuitEnds () {
		Host.Start (1);
		Host.Run ("click 5 -2");
		Host.Run ("press pause");
		Assert.True (Scenes.pauser.menuPanel.activeSelf);
		float stopped = PlayerX;
		Host.Run ("wait 1");
		Assert.Equal (stopped, PlayerX);
		Host.Run ("press pause");
		Assert.False (Scenes.pauser.menuPanel.activeSelf);
		Host.Run ("wait 0.5");
		Assert.True (PlayerX > stopped);
		Host.Run ("press quit");
		Assert.True (Application.quitting);
	}

	[Fact]
	public void ScrollButtonsMoveTheScrollbarWithinItsRange () {
		Host.Start (1);
		Host.Run ("press down");
		Assert.Equal (0.75f, Scenes.scrollbar.value);
		for (int i = 0; i < 4; i++) {
			Host.Run ("press down");
		}
		Assert.Equal (0f, Scenes.scrollbar.value);
		Host.Run ("press up");
		Assert.Equal (0.25f, Scenes.scrollbar.value);
	}
}
