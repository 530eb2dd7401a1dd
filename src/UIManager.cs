/*
 * Drives the in-game panels: pausing and resuming through Time.timeScale, spending a saved key to
 * revive after death, the game over panel, and loading the menu, shop or gameplay scenes.
 */
using UnityEngine;

public class UIManager : MonoBehaviour {

	public GameObject resumeBtn;
	GameObject reviePanel;
	GameObject gameOverPanel;
	GameObject SaveMe;
	GameObject player;
	GameObject AskKeyToSave;
	GameObject Ok;
	GameObject homeBtn;
	void Start () {
		// Every object is found before any is deactivated, since GameObject.Find does not return
		// inactive objects.
		Ok = GameObject.Find("Ok");
		reviePanel = GameObject.Find("ReviePanel");
		gameOverPanel = GameObject.Find("GameOverPanel");
		SaveMe = GameObject.Find("SaveMe");
		gameOverPanel.SetActive(false);
		SaveMe.SetActive(false);
		resumeBtn.SetActive(false);
		player = GameObject.Find("Player");
		AskKeyToSave = GameObject.Find("AskKeyToSave");
		AskKeyToSave.SetActive(false);
		homeBtn = GameObject.Find("HomeBtn");
		homeBtn.SetActive(false);
	}
	public void resetGame() {
		Application.LoadLevel(Application.loadedLevel);
	}
	public void pauseGame() {
		// Pausing after death is not allowed; the button goes to the menu instead.
		if(player.GetComponent<PlayerContronller>().playerState!=PlayerContronller.PLAYERSTATE.DIE) {
			homeBtn.SetActive(true);
			resumeBtn.SetActive(true);
			Time.timeScale = 0;
		}
		else {
			goToMenu();
		}
	}
	public void resumeGame() {
		homeBtn.SetActive(false);
		resumeBtn.SetActive(false);
		Time.timeScale = 1;
	}
	public void okUseKey() {
		if(PlayerPrefs.GetInt("KeyQuanlity") >0) {
			// One key is spent per revival, so 2 stored keys become 1. The player is then set
			// running again and moved 3 units back along z, every active Obj-tagged object is
			// hidden, and spawning restarts.
			PlayerPrefs.SetInt("KeyQuanlity",PlayerPrefs.GetInt("KeyQuanlity")-1);
			player.GetComponent<PlayerContronller>().playerState = PlayerContronller.PLAYERSTATE.AUTORUN;
			player.GetComponent<Animator>().SetBool("isRunning",true);
			player.GetComponent<Animator>().SetBool("isJumping",false);
			player.GetComponent<PlayerContronller>().resetEffect();
			player.GetComponent<PlayerContronller>().maxHeight = 0.38f;
			player.transform.position = new Vector3(player.transform.position.x,player.transform.position.y,player.transform.position.z-3);
			player.GetComponent<Animator>().SetBool("isDie",false);
			foreach(GameObject temp in GameObject.FindGameObjectsWithTag("Obj")) {
				temp.SetActive(false);
			}
			player.GetComponent<PlayerContronller>().activeSpawn();
			AskKeyToSave.SetActive(false);
			
		}
		else {
			AskKeyToSave.SetActive(false);
			gameOverPanel.SetActive(true);
		}
	}
	public void noUseKey() {
		Application.LoadLevel("GamePlay");
	}
	public void hideRevie() {
		reviePanel.SetActive(false);
	}
	public void saveMe() {
		AskKeyToSave.SetActive(true);
		SaveMe.SetActive(false);
	}
	public void goToShop(){
		Application.LoadLevel("shop");
	}
	public void goToMenu() {
		// timeScale is reset first because it persists across scene loads, so a paused game would
		// otherwise open the menu frozen.
		Time.timeScale =1;
		Application.LoadLevel("menu");
	}
	public void clearGold () {
		PlayerPrefs.SetInt("PlayerGold",0);
	}
}
