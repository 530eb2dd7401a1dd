/*
 * Runs the shop screen. It reads gold and key counts from PlayerPrefs, shows them in two labels,
 * and trades gold for keys when Buy is pressed. Buy writes the new totals back to PlayerPrefs and
 * sets hasShopChanged so that Update redraws both labels, while ok and no close the success and
 * refusal dialogues.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShopManager : MonoBehaviour {
	public GameObject currentGoldTxt;
	public GameObject priceTxt;
	public bool hasShopChanged =false;
	public int currentQuanlity;
	public int currentPrice;
	GameObject SorryDialogue;
	GameObject AddDialogue;
	public GameObject CurrentKeyTxt;
	// Use this for initialization
	void Start () {
		currentGoldTxt.GetComponent<Text>().text = "Current gold: "+PlayerPrefs.GetInt("PlayerGold").ToString();
		// Each dialogue is looked up before it is hidden, since GameObject.Find does not return
		// inactive objects.
		SorryDialogue = GameObject.Find("SorryDialogue");
		SorryDialogue.SetActive(false);
		AddDialogue = GameObject.Find("AddDialogue");
		AddDialogue.SetActive(false);
		CurrentKeyTxt = GameObject.Find("CurrentKeyTxt");
		CurrentKeyTxt.GetComponent<Text>().text = "Current key: "+PlayerPrefs.GetInt("KeyQuanlity").ToString();
	}
	
	public void hackGold() {
		PlayerPrefs.SetInt("PlayerGold",2000);
		hasShopChanged = true;
	}
	void Update () {
		if(hasShopChanged ==true) {
			currentGoldTxt.GetComponent<Text>().text = "Current gold: "+PlayerPrefs.GetInt("PlayerGold").ToString();
			CurrentKeyTxt.GetComponent<Text>().text = "Current key: "+PlayerPrefs.GetInt("KeyQuanlity").ToString();
			hasShopChanged = true;
		}
	}
	public void Buy() {
		// The check is inclusive: with 300 gold and a price of 300, the purchase goes through and
		// leaves 0 gold.
		if(PlayerPrefs.GetInt("PlayerGold")>= currentPrice) {
			PlayerPrefs.SetInt("PlayerGold", PlayerPrefs.GetInt("PlayerGold")-currentPrice);
			PlayerPrefs.SetInt("KeyQuanlity", PlayerPrefs.GetInt("KeyQuanlity")+currentQuanlity);
			AddDialogue.SetActive(true);
			hasShopChanged = true;
		}
		else {
			SorryDialogue.SetActive(true);
		}
	}
	public void backToMenu () {
		Application.LoadLevel("menu");
	}
	public void ok() {
		AddDialogue.SetActive(false);
	}
	public void no() {
		SorryDialogue.SetActive(false);
	}
}
