using UnityEngine;

public class MagnetCoinContronller : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Coin") {
			// Flags the coin so ItemContronller pulls it to MagnetPoint.
			other.gameObject.GetComponent<ItemContronller>().isMagneting = true;
			Debug.Log("COin bi hut vao");
		}
	}
}
