/*
 * Shows one conversation choice's question as its label and, when clicked, passes the stored chunk
 * to any ChoiceSelected subscriber, doing nothing if there is none.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ConversationButton : MonoBehaviour {
	public Action<ConversationController.ConvoChunk> ChoiceSelected;
	public Text myText;
	public ConversationController.ConvoChunk myChunk;

	public void SetUp(ConversationController.ConvoChunk useThisChunk){
		myText.text = useThisChunk.question;
		myChunk = useThisChunk;
	}

	public void ClickedOn(){
		if (ChoiceSelected != null) {
			ChoiceSelected.Invoke (myChunk);
		}
	}

}
