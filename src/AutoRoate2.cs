using UnityEngine;

public class AutoRoate2 : MonoBehaviour {
	public float roateSpeed = 2f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Turns roateSpeed degrees each frame, so the spin rate depends on frame rate.
		transform.Rotate (roateSpeed * Vector3.up);
	}
}
