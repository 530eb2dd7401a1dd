/*
 * On touching the Player, a coin adds 2 to GameContronller.playerCoin, or 4 while the player's
 * x2Buff is on, and refreshes the coin label. If the magnet is not pulling the coin, the coin then
 * flies toward CoinEnd. Once it is above y = 1 it gets back its starting position and scale and
 * deactivates.
 */
using UnityEngine;
using UnityEngine.UI;

public class Coins : MonoBehaviour {
	public float roateSpeed;
	private GameObject CoinText;
	private GameContronller gc;
	public GameObject coinEffect;
	private bool isMoveToCoinEnd;
	private GameObject coinEnd;
	/// <summary>
	/// The start position and scale are captured in Start so the reset after the flight puts the
	/// coin back where it was placed.
	/// </summary>
	private Vector3 orginalPos;
	private Vector3 orignalScale;
	public float moveToCoinEndSpeed = 4;
	// Use this for initialization
	void Start () {
		CoinText = GameObject.Find ("CoinTxt");
		gc = GameObject.Find ("GameContronl").GetComponent<GameContronller>();
		coinEnd = GameObject.Find ("CoinEnd");
		orginalPos = this.transform.position;
		orignalScale = this.transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		if(isMoveToCoinEnd) {
			float step = Time.deltaTime * moveToCoinEndSpeed;
			transform.position = Vector3.MoveTowards(transform.position, coinEnd.transform.position, step);
		}
		transform.Rotate (Vector3.up * Time.deltaTime * roateSpeed);
		// The flight ends on height, not on reaching CoinEnd, and only for coins that were sent
		// flying, so a coin placed above y = 1 is not hidden.
		if (transform.position.y > 1 && isMoveToCoinEnd) {
			this.gameObject.transform.localScale = orignalScale;
			isMoveToCoinEnd = false;
			this.transform.position = orginalPos;
			this.gameObject.SetActive(false);
		} 	
	}

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Player") {
			if(! other.gameObject.GetComponent<PlayerContronller>().x2Buff) {
				gc.playerCoin += 2;
				} else {
				gc.playerCoin += 4;
			}
		
			CoinText.GetComponent<Text>().text = gc.playerCoin.ToString();
			if(! this.gameObject.GetComponent<ItemContronller>().isMagneting) {
				isMoveToCoinEnd = true;
			} 
		}

		if (other.gameObject.tag == "CoinEnd") {
			Debug.Log("Cham vao coin end");
		}
	
	} 
}
