/*
 * Fills the SaveMeCircle image by 0.01 per frame, so it is full after about 100 frames; it then
 * clamps the fill at 1, shows the game over panel and hides SaveMe.
 */
using UnityEngine;
using UnityEngine.UI;

public class CircleContronller : MonoBehaviour {
	private GameObject saveMeCircle;
	public GameObject gameOverPanel;
	private GameObject SaveMe;
	// Use this for initialization
	void Start () {
		saveMeCircle = GameObject.Find ("SaveMeCircle");
		SaveMe = GameObject.Find ("SaveMe");
	}
	
	// Update is called once per frame
	void Update () {
		saveMeCircle.GetComponent<Image> ().fillAmount += 0.01f; 
	   if(saveMeCircle.GetComponent<Image>().fillAmount >= 1f)	{
			saveMeCircle.GetComponent<Image>().fillAmount = 1f;
			gameOverPanel.SetActive(true);
			SaveMe.SetActive(false);
		}
	}
}
