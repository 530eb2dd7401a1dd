using UnityEngine;

public class MenuManager : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Scene names must match scenes added to the build settings.
	/// </summary>
	public void newGame() {
		Application.LoadLevel ("GamePlay");
	}

	public void goToShop() {
		Application.LoadLevel ("Shop");
	}
}
