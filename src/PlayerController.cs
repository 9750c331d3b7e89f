/*
 * Moves the player sideways by click: a mouse release raycasts into the scene, and the player
 * walks straight along x to the hit point, or to an NPC's offset playerPoint, after which that
 * NPC's conversation starts. Walking is a timed interpolation with footstep sounds chosen by
 * whether the player is inside a WoodArea trigger. Input is gated by canMove, which the
 * conversation and disappearance scripts clear and restore.
 */
using UnityEngine;
using System;

public class PlayerController : MonoBehaviour {
	public bool canMove;
	bool canClick;
	bool walking;
	float walkClock;
	float walkTime;
	public float speed;
	Vector3 startPoint;
	Vector3 walkTarget;
	public LayerMask lMask;
	Action startConvo;
	public static PlayerController instance;
	public AudioClip [] footStepWood;
	public AudioClip [] footStepGrass;
	public AudioSource stepPlayer;
	bool onWoodenFloor;
	public Animator myAnim;

	void Awake(){
		instance = this;
	}

	// Use this for initialization
	void Start () {
		canClick = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			if (canMove) {
				// canClick is re-armed only by a press made while canMove is true, and LateUpdate
				// clears it on every release, so each press allows at most one move.
				canClick = true;
			}

		}
		if (walking) {
			if (!stepPlayer.isPlaying) {
				if (onWoodenFloor) {
					stepPlayer.clip = footStepWood [UnityEngine.Random.Range (0, footStepWood.Length)];
				} else {
					stepPlayer.clip = footStepGrass [UnityEngine.Random.Range (0, footStepGrass.Length)];

				}
				stepPlayer.Play ();
			}
			walkClock += Time.deltaTime;
			// walkClock / walkTime runs from 0 to 1, and the current y is kept.
			Vector3 newPosition = Vector3.Lerp (startPoint, walkTarget, walkClock / walkTime);
			newPosition.y = transform.position.y;
			transform.position = newPosition;
			// On arrival the stored callback runs; it is only set when the click hit an NPC.
			if (walkClock >= walkTime) {
				walking = false;
				myAnim.SetBool ("Walking", false);
				if (startConvo != null) {
					startConvo.Invoke ();
				}
			}
		}
	}

	public void GoTo(Vector3 destination){
		if (!canClick) {
			return;
		}
		// Facing comes from mirroring the x scale: unflipped when heading left, flipped when
		// heading right.
		if (destination.x < transform.position.x) {
			transform.localScale = new Vector3 (1f, 1f, 1f);
		} else {
			transform.localScale = new Vector3 (-1f, 1f, 1f);
		}
		startPoint = transform.position;
		walkTarget = new Vector3 (destination.x, startPoint.y, startPoint.z);
		walkClock = 0;
		walking = true;
		myAnim.SetBool ("Walking", true);

		// Duration is distance over speed, so 6 units at speed 2 takes 3 seconds and the walking
		// pace stays constant.
		walkTime = Vector3.Distance (startPoint, walkTarget) / speed;
		print ("time to take is "+walkTime);
	}

	void LateUpdate(){
		if (Input.GetMouseButtonUp (0)) {
			if (canClick) {
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				Physics.Raycast (ray, out hit, float.PositiveInfinity, lMask);

				print (hit.collider);
				// Cleared on every accepted release so that a plain ground click does not reuse an
				// earlier NPC's callback.
				startConvo = null;

				if (hit.collider != null) {
					NPC hitNPC = hit.collider.GetComponent<NPC> ();
					if (hitNPC != null) {
						startConvo += hitNPC.TalkToMe;
						GoTo (hitNPC.transform.position + hitNPC.playerPoint);
					} else {
						GoTo (hit.point);
					}

				}
			}
			canClick = false;
		}
	}

	void OnTriggerEnter(Collider other){
		if (other.tag == "WoodArea") {
			onWoodenFloor = true;
		}
	}
	void OnTriggerExit(Collider other){
		if (other.tag == "WoodArea") {
			onWoodenFloor = false;
		}
	}

}
