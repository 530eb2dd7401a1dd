using UnityEngine;

public class BackGroundContronller : MonoBehaviour {
	private GameObject Player; 
	private float backGroundWidth;
	// Use this for initialization
	void Start () {
	  Player = GameObject.Find ("Player");
		backGroundWidth = GetComponent<BoxCollider> ().size.z;	
	}
	
	// Update is called once per frame
	void Update () {
		if(Player.transform.position.z > transform.position.z + backGroundWidth) {
			// Once the player passes this piece's far end, move it five widths ahead minus 2;
			// width 10 moves 48.
			transform.position = transform.position + new Vector3(0,0,5 * backGroundWidth - 2);
	    }

	}

}
