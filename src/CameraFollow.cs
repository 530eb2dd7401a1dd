using UnityEngine;

public class CameraFollow : MonoBehaviour {

	private GameObject player;
	private float distanceCameraZ;

	// Use this for initialization
	void Start () {
		player = GameObject.Find ("Player");
		// The z gap is fixed at start; only z follows, x and y stay put.
		distanceCameraZ = player.transform.position.z - transform.position.z;

	}	
	// Update is called once per frame
	void Update () {
		transform.position = new Vector3 (transform.position.x, transform.position.y, player.transform.position.z - distanceCameraZ);
	}
}
