using UnityEngine;
using UnityEngine.UI;
public class SliderContronller : MonoBehaviour {
	Slider saveMeSlider;
	public GameObject gameOverPanel;
	GameObject SaveMe;
	// Use this for initialization
	void Start () {
		saveMeSlider = GetComponent<Slider>();
		SaveMe = GameObject.Find("SaveMe");

	}
	
	// Update is called once per frame
	void Update () {
		// The slider fills by a fixed step each frame, not each second. From 0, 100 frames reach 1
		// and show the game over panel.
		saveMeSlider.value += 0.01f;
		if(saveMeSlider.value >=1) {
			// The slider is reset to 0 so the countdown can start again on the next revive offer.
			saveMeSlider.value = 0;
			gameOverPanel.SetActive(true);
			SaveMe.SetActive(false);

		}
	}
}
