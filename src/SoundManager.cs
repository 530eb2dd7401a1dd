/*
 * Controls game audio. The button toggles AudioListener.volume between 0 and 1 and swaps its
 * sprite, while the slider, hidden at start, sets the volume straight from its value.
 */
using UnityEngine;
using UnityEngine.UI;
public class SoundManager : MonoBehaviour {
	public GameObject soundSlider;
	bool isMuted =false;
	public Sprite turnOnImg;
	public Sprite turnOffImg;
	GameObject soundBtn;
	// Use this for initialization
	void Start () {
		soundSlider.SetActive(false);
		soundBtn = GameObject.Find("SoundBtn");
	}
	
	// Update is called once per frame
	void Update () {
	}
	public void onClick() {
		if(isMuted==false) {
			soundBtn.GetComponent<Image>().sprite = turnOffImg;
			isMuted =true;
			AudioListener.volume =0;
		}
		else {
			soundBtn.GetComponent<Image>().sprite = turnOnImg;
			// Unmuting restores full volume, not the last slider value.
			AudioListener.volume = 1;
			isMuted =false;
		}
	}
	public void onSoundChange() {
		AudioListener.volume = soundSlider.GetComponent<Slider>().value;
	}
}
