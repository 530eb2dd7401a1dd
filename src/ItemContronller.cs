/*
 * Per-item behaviour: while isMagneting is set, the item moves toward MagnetPoint at 3 units per
 * second. Any item that is not a coin deactivates once it rises too high. Entering a
 * DisableItemArea or SizeCheck trigger, or colliding with an Obj, deactivates the item's whole
 * root object.
 */
using UnityEngine;

public class ItemContronller : MonoBehaviour {
	public ITEMTYPE itemType = ITEMTYPE.OBSTACLE;
	public float carVelocity;
	public bool isMagneting;
	private GameObject magnetPoint;
	public enum ITEMTYPE {OBSTACLE, COIN, MOVINGCAR, ROLLOBSTACLE, MAGNET, X2};
	private float maxHeightAboveCollider = 0.4f;
	private float magnetSpeed = 3f;
	// Use this for initialization
	void Start () {
		magnetPoint = GameObject.Find ("MagnetPoint");
	}
	
	// Update is called once per frame
	void Update () {
		if (isMagneting) {
			magnetTorwardPlayer();
		}
		if (itemType != ITEMTYPE.COIN) {
			// World y is compared with the collider's local height plus 0.4; a size.y of 1 gives a
			// limit of 1.4.
			if (transform.position.y > GetComponent<BoxCollider> ().size.y + maxHeightAboveCollider) {
				this.gameObject.SetActive (false);
			}
		} 
	}

	void magnetTorwardPlayer(){
		float step =  Time.deltaTime * magnetSpeed;
		transform.position = Vector3.MoveTowards(transform.position, magnetPoint.transform.position, step);
	}

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "DisableItemArea" || other.gameObject.tag == "SizeCheck") {
			this.gameObject.transform.root.gameObject.SetActive(false);
		}
	}

	void OnCollisionEnter(Collision collision) {
		if (collision.gameObject.tag == "Obj") {
			this.gameObject.transform.root.gameObject.SetActive(false);
		}
	}
}
