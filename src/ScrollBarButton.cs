/*
 * Nudges a scrollbar's value by moveBy on each click.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollBarButton : MonoBehaviour {
	public float moveBy;
	public Scrollbar scroller;
	// Use this for initialization
	void Start () {
		
	}


	public void Clicked(){
		scroller.value += moveBy;
	}
}
