/*
 * A collider tagged Obj that enters this trigger spawns an explosion at its position, deactivates
 * that obstacle's root object and kills the player.
 */
using UnityEngine;

public class SideCheck : MonoBehaviour {
	GameObject player;
	GameObject disableObj;
	public GameObject explosion;
	GameObject gameContronller;
	float deadForce = 200f;
	// Use this for initialization
	void Start () {
		gameContronller = GameObject.Find("GameContronl");
		player = GameObject.Find("Player");
	}
	
	// Update is called once per frame
	void Update () {

	}
	void OnTriggerEnter(Collider other){
		if(other.tag =="Obj") {
			// Taking the root hides the whole obstacle even when a child collider touched the
			// trigger.
			disableObj = other.gameObject.transform.root.gameObject;
			Instantiate(explosion,other.transform.position,other.transform.rotation);
			disable();
			player.GetComponent<PlayerContronller>().playerDeath();

		}
	}
	void disable() {
			disableObj.SetActive(false);
	}
}
