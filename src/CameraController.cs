using UnityEngine;

public class CameraController : MonoBehaviour {
	public Transform followThis;
	public float cameraCatchUpSpeed;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 newPos = transform.position;

		// Moves a fixed fraction of the remaining x gap per frame, so 0.1 closes 10% each frame; y
		// and z stay put.
		newPos.x += (followThis.position.x - newPos.x) * cameraCatchUpSpeed;

		transform.position = newPos;

	}
}
