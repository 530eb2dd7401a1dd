/*
 * Each key bundle in the shop is one of these: clicking it shows its quantity, price and colour in
 * the shared preview and stores price and quantity as the ShopManager's current selection. The
 * bundle whose quanlity is 1 selects itself in Start, so the preview is filled before any click.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyKeyManager : MonoBehaviour {
	
	public int price;
	public int quanlity;
	private GameObject EnlargeImage;
	private GameObject PriceTxt;
	private GameObject QuanlityKeyTxt;
	private GameObject shopManager;
	// Use this for initialization
	void Start () {
		shopManager = GameObject.Find ("ShopManager");
		EnlargeImage = GameObject.Find ("EnlargeImage");
		PriceTxt = GameObject.Find ("PriceTxt");
		QuanlityKeyTxt = GameObject.Find ("QuanlityKeyTxt");

		if (quanlity == 1) {
			clickKey();
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void clickKey() {
		QuanlityKeyTxt.GetComponent<Text> ().text = quanlity.ToString () + " keys";
		PriceTxt.GetComponent<Text> ().text = price.ToString ();
		// The preview image takes the colour of this button's child named Img.
		EnlargeImage.GetComponent<Image> ().color = this.transform.FindChild ("Img").GetComponent<Image> ().color;
		shopManager.GetComponent<ShopManager> ().currentPrice = price;
		shopManager.GetComponent<ShopManager> ().currentQuanlity = quanlity;
	}
}
