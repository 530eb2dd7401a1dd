/*
 * Controls the running player. Each frame the state sets the rigidbody velocity, then arrow keys
 * or the SwipeScripts flags change lanes, jump or crouch, and the forward speed rises in steps.
 * Landing on Ground or Obj ends a jump. Death triggers either cost 100 coins and remove the
 * obstacle, or end the run when fewer coins remain. Magnet and X2 pickups turn on buffs that timed
 * Invoke calls turn off.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PlayerContronller : MonoBehaviour {
	public bool canNotDeath = false;
	public float playerMaxZVelocity;
	public float autoZForce;
	public float originXPos;
	public float leftXPos;
	public float rightXPos;
	public Vector3 jumpVelocity;
	public float maxHeight;
	private bool isFalling;
	/// <summary>
	/// Start rebuilds posArray from leftXPos, originXPos and rightXPos; posIndex 0, 1 and 2 select
	/// the left, middle and right lane, starting in the middle.
	/// </summary>
	public float[] posArray;
	private int posIndex;
	private bool isGrouded;
	private GameObject retry;
	public GameObject deathEffect;
	public GameObject hitEffect;
	public GameObject explosionEffect;
	public GameObject decreaseGoldEffect;
	private GameObject gameContronller;
	private GameObject SaveMe;
	public enum PLAYERSTATE {AUTORUN, JUMPING, COUCH, DIE, MAGNETIC, X2BUFFING};
	public PLAYERSTATE playerState;
	private Animator ani;
	private int incraseVelocityCount = 0;
	public AudioClip hitSound;
	public AudioClip slideSound;
	public AudioClip coinSound;
    public AudioClip magnetSound;
	public float increaseVelocityRatio = 0.05f;
	public float timeBeforeIncreaseVeloicty = 10;
	/// <summary>
	/// Level time after which the next speed step may happen; from 10 the first step comes after 10
	/// seconds, then one every timeBeforeIncreaseVeloicty seconds.
	/// </summary>
	public float nextTimeIncreaseVelocity = 10;
	public float magnetTime = 5;
	public int maxNumberOfIncreaseVelocity = 6;
	public float x2Bufftime = 20;
	public float increaseVelocityRate = 10;
	private GameObject currentCollider;
	private GameObject MagnetCoinArea;
	private GameObject MainMagnetEffect;
	private GameObject CoinText;
	public bool x2Buff = false;
	/// <summary>
	/// Filled in Start with every object tagged Spawn. Each speed step flags them, deathEvent hides
	/// them and activeSpawn shows them again.
	/// </summary>
	List<GameObject> spawns = new List<GameObject>();
	private GameObject keyPlayerHas;
	public Transform leftCheck;
	public Transform rightCheck;
	public Transform orginalCheck;

	// Use this for initialization
	void Start () {
		CoinText = GameObject.Find ("CoinTxt");
		keyPlayerHas = GameObject.Find("KeyPlayerHas");
		SaveMe = GameObject.Find ("SaveMe");
		MagnetCoinArea = GameObject.Find ("MagnetCoinArea");
		// GameObject.Find only returns active objects, so both objects are found first, kept in
		// fields, and only then hidden until a magnet pickup.
		MagnetCoinArea.SetActive (false);
		MainMagnetEffect = GameObject.Find ("MainMagnetEffect");
		MainMagnetEffect.SetActive (false);
		posIndex = 1;
		posArray = new float[3];
		posArray[0] = leftXPos;
		posArray[1] = originXPos;
		posArray[2] = rightXPos;
		playerState = PLAYERSTATE.AUTORUN;
		ani = GetComponent<Animator>();
		retry = GameObject.Find ("Retry");
		retry.SetActive (false);
		gameContronller = GameObject.Find ("GameContronl");
		foreach(GameObject temp in GameObject.FindGameObjectsWithTag("Spawn")) spawns.Add(temp);
		Invoke ("increaseVelocity" , increaseVelocityRate);	
	}
	
	// Update is called once per frame
	void Update () {
		// di chuyen
		switch (playerState) {
		case PLAYERSTATE.AUTORUN:
			// AUTORUN keeps the physics y velocity so gravity still acts, zeroes x and sets the
			// forward speed.
			rigidbody.velocity = new Vector3 (0, rigidbody.velocity.y, playerMaxZVelocity);
			break;
		case PLAYERSTATE.COUCH:
			// While crouching, vertical velocity is also zeroed.
			rigidbody.velocity = new Vector3 (0, 0, playerMaxZVelocity);
			break;
		case PLAYERSTATE.DIE:
			rigidbody.velocity = new Vector3 (0, 0, 0);
			Debug.Log("die");
			break;
		case PLAYERSTATE.JUMPING:
			// The player rises at jumpVelocity until y reaches maxHeight, then isFalling latches
			// and y is mirrored downward; a jumpVelocity of (0, 5, 8) becomes (0, -5, 8). Only a
			// landing in OnCollisionEnter clears isFalling.
			if (transform.position.y < maxHeight && !isFalling) {
				rigidbody.velocity = jumpVelocity;
			} else if (transform.position.y >= maxHeight || isFalling) {
				 isFalling = true;
				rigidbody.velocity = new Vector3(jumpVelocity.x, -jumpVelocity.y, jumpVelocity.z);
			}
			break;
		}
        
		if (playerState != PLAYERSTATE.DIE) {
            
			if (Input.GetKeyDown (KeyCode.LeftArrow) || SwipeScripts.isPlayerSwipeLeft) {
                
				// A Linecast toward leftCheck that hits something blocks the lane change, and only
				// the JumpLeft animation plays. posIndex never goes below 0.
				if(!Physics.Linecast(orginalCheck.position,leftCheck.position)) {
					GetComponent<AudioSource>().PlayOneShot(slideSound);
				
				if (posIndex != 0) {
					posIndex--;
				} else if (posIndex == 0) {
					posIndex = 0;
				}
				// The lane change snaps x at once; it is not animated.
				setPosWhenPushButton(); 
					// Swipe flags are cleared after use, so one swipe acts only once.
					resetSwipe();
				} else {
					GetComponent<Animator>().SetTrigger("JumpLeft");
					resetSwipe();
				}
				
			} else if (Input.GetKeyDown (KeyCode.RightArrow) || SwipeScripts.isPlayerSwipeRight) {
                
				// Mirror of the left case: a blocked rightCheck plays JumpRight, and posIndex
				// never goes above 2.
				if(!Physics.Linecast(orginalCheck.position,rightCheck.position)) {
					GetComponent<AudioSource>().PlayOneShot(slideSound);
				
				if (posIndex != 2) {
					posIndex++;
				} else if (posIndex == 2) {
					posIndex = 2;
				}
				setPosWhenPushButton(); 	
					resetSwipe();
				} else {
					GetComponent<Animator>().SetTrigger("JumpRight");
					resetSwipe();
				}
			} else if (Input.GetKeyDown (KeyCode.Space) || SwipeScripts.isPlayerSwipeUp) {
				jump ();
				resetSwipe();
			} else if (Input.GetKeyDown (KeyCode.DownArrow) || SwipeScripts.isPlayerSwipeDown) {
				// Crouching only starts from AUTORUN, so it cannot begin mid-jump; the swipe is
				// cleared either way.
				if (playerState == PLAYERSTATE.AUTORUN) {
					couch ();
				}
				resetSwipe();
			}
			// Compounding speed step: a speed of 10 with ratio 0.05 becomes 10.5, then 11.025, up
			// to maxNumberOfIncreaseVelocity steps. Every spawn is flagged with
			// increaseVelocityTurn on each step.
			if (Time.timeSinceLevelLoad - nextTimeIncreaseVelocity > 0 && incraseVelocityCount < maxNumberOfIncreaseVelocity && playerState != PLAYERSTATE.DIE) {
				nextTimeIncreaseVelocity = Time.timeSinceLevelLoad + timeBeforeIncreaseVeloicty;
				playerMaxZVelocity += playerMaxZVelocity * increaseVelocityRatio;
				foreach(GameObject temp in spawns) temp.GetComponent<Spawn>().increaseVelocityTurn = true;
				
				incraseVelocityCount++;
			}

		}
	}

	void couch() {
		ani.SetTrigger ("couch");
		playerState = PLAYERSTATE.COUCH;
		GetComponent<AudioSource>().PlayOneShot(slideSound);
	}

	/// <summary>
	/// Public way to end a crouch; landing on Ground or Obj also returns to AUTORUN.
	/// </summary>
	public void couchToAutorun() {
		playerState = PLAYERSTATE.AUTORUN;
	}

	void jump() {
		// A jump already under way is not restarted, so there is no double jump; a jump from a
		// crouch is allowed.
		if (playerState != PLAYERSTATE.JUMPING) {
			playerState = PLAYERSTATE.JUMPING;
			ani.SetBool ("isJumping", true);
		}
	}
	void setPosWhenPushButton() {
		transform.position = new Vector3 (posArray[posIndex], transform.position.y, transform.position.z);
	}

	/// <summary>
	/// Walking off an Obj without jumping restores the ground jump height of 0.38; standing on an
	/// Obj raises it to 0.475.
	/// </summary>
	void OnCollisionExit(Collision collision) {
		if(collision.gameObject.tag == "Obj" && playerState != PLAYERSTATE.JUMPING) {
			maxHeight = 0.38f;
		}
	}

	void OnCollisionEnter(Collision collision) {
		if (collision.gameObject.tag == "Obj") {
			maxHeight = 0.475f;
		}
		if (collision.gameObject.tag == "Ground") {
			maxHeight = 0.38f;
		}
		// A landing also ends a crouch, but a dead player stays in DIE.
		if (collision.gameObject.tag == "Ground" || collision.gameObject.tag == "Obj") {
			if (playerState != PLAYERSTATE.DIE) {
				isFalling = false;
				ani.SetBool ("isJumping", false);
				playerState = PLAYERSTATE.AUTORUN;
			}
		}
	}

	void resetSwipe(){
			SwipeScripts.isPlayerSwipeRight = false;
			SwipeScripts.isPlayerSwipeDown = false;
			SwipeScripts.isPlayerSwipeLeft = false;
			SwipeScripts.isPlayerSwipeUp = false;	
	}
		
/// <summary>
/// Shows retry again and withdraws any pending request to fill the game over panel.
/// </summary>
public void resetEffect() {
	retry.SetActive (true);
	gameContronller.GetComponent<GameContronller>().isShowingPanel = false;
}

void OnTriggerEnter(Collider other) {

		if (other.tag == "Ground") {
			maxHeight = 0.38f;
		}

	// canNotDeath turns off both death triggers. A DeathRollArea is passed safely while crouching.
	if (other.tag == "DeathArea" && canNotDeath == false) {
		currentCollider = other.gameObject;
		playerDeath();
	}
	if (other.tag == "DeathRollArea" && canNotDeath == false && playerState != PLAYERSTATE.COUCH) {
		currentCollider = other.gameObject;
		// With 100 or more coins the roll obstacle is hidden here, and playerDeath then charges
		// for it.
		if(gameContronller.GetComponent<GameContronller>().playerCoin >= 100) {
			other.transform.root.gameObject.SetActive(false);
		}
		playerDeath();
	}
		
		// The coin sound plays on every coin contact. A coin pulled by the magnet is stopped and
		// hidden here, while other coins handle their own flight.
		if(other.tag == "Coin") {
			GetComponent<AudioSource>().PlayOneShot(coinSound);
			if(other.GetComponent<ItemContronller>().isMagneting) {
				other.GetComponent<ItemContronller>().isMagneting = false;
				other.gameObject.SetActive(false);
			}
		}
	 // check item to turn on item buff
		if(other.gameObject.tag == "MagnetItem") {
			GetComponent<AudioSource>().PlayOneShot(magnetSound);
			other.gameObject.SetActive(false);
		    MagnetCoinArea.SetActive(true);			
			MainMagnetEffect.SetActive(true);
			// Each pickup restarts the timer, so a pending reset cannot end a later magnet early.
			CancelInvoke("resetMagnetitem");
			Invoke("resetMagnetitem", magnetTime);
    	}

		if(other.gameObject.tag == "X2Item") {
			GetComponent<AudioSource>().PlayOneShot(magnetSound);
			other.gameObject.SetActive(false);
			x2BuffNow ();
			// Same timer rule as the magnet.
			CancelInvoke("resetX2Buff");
			Invoke("resetX2Buff", x2Bufftime);
		}
}

	/// <summary>
	/// Stops the player, sets DIE, shows retry and SaveMe, and asks GameContronller to fill the
	/// game over panel. It also shows the stored key count, saves the coins as PlayerGold for the
	/// next run's Start, and hides every spawn.
	/// </summary>
	public void deathEvent(){
		maxHeight = 0.38f;
		rigidbody.velocity = Vector3.zero;
		playerState = PLAYERSTATE.DIE;
		ani.SetBool ("isDie", true);
		ani.SetBool ("isRunning", false);
		retry.SetActive (true);
		Instantiate (hitEffect, transform.position, transform.rotation);
		Instantiate (deathEffect, transform.position, transform.rotation);
		GetComponent<AudioSource>().PlayOneShot(hitSound);
		SaveMe.SetActive (true);
		gameContronller.GetComponent<GameContronller>().isShowingPanel = true;
		keyPlayerHas.GetComponent<Text> ().text = PlayerPrefs.GetInt("KeyQuanlity").ToString();
		PlayerPrefs.SetInt ("PlayerGold", gameContronller.GetComponent<GameContronller>().playerCoin);
		foreach(GameObject temp in spawns) temp.SetActive(false);
	}

	/// <summary>
	/// Coins act as a shield: with 130 coins the obstacle behind currentCollider is hidden, 100 are
	/// paid, leaving 30, and that balance is saved and shown. With 99 or fewer, the run ends
	/// through deathEvent.
	/// </summary>
	public void playerDeath(){
	if (gameContronller.GetComponent<GameContronller>().playerCoin >= 100) {
		if(currentCollider != null) {
		currentCollider.transform.root.gameObject.SetActive(false);
	} 
			GetComponent<AudioSource>().PlayOneShot(hitSound);
			Instantiate (explosionEffect, transform.position, transform.rotation);
			decreaseGoldEffect.GetComponent<Animator> ().SetTrigger ("turnOn");
			gameContronller.GetComponent<GameContronller>().playerCoin -= 100;
			PlayerPrefs.SetInt ("PlayerGold", gameContronller.GetComponent<GameContronller>().playerCoin);
			CoinText.GetComponent<Text>().text = gameContronller.GetComponent<GameContronller>().playerCoin.ToString();

		} else if (gameContronller.GetComponent<GameContronller>().playerCoin < 100) {
			deathEvent ();
		}
	}

	/// <summary>
	/// Undoes the spawn hiding done by deathEvent.
	/// </summary>
	public void activeSpawn() {
		foreach(GameObject temp in spawns) temp.SetActive(true);
	}

	void x2BuffNow() {
		x2Buff = true;
	}

	/// <summary>
	/// Called by the Invoke scheduled on an X2 pickup; it ends the doubled coin value.
	/// </summary>
	void resetX2Buff() {
		x2Buff = false;
	}

	/// <summary>
	/// Called by the Invoke scheduled on a magnet pickup; it hides the attraction area and its
	/// effect again.
	/// </summary>
	void resetMagnetitem () {
		MainMagnetEffect.SetActive(false);
		MagnetCoinArea.SetActive(false);
	}
}
