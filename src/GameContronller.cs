/*
 * Keeps the run's score, distance and coins. Start adds the saved PlayerGold to playerCoin and
 * detaches OrginalPos from its parent so it stays put while the player moves. Each frame the score
 * is the whole seconds since the level loaded, and the distance is the player's z minus the
 * marker's z.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameContronller : MonoBehaviour {
	public static GameContronller gc;
	private GameObject scoreText;
	private GameObject orginalPos;
	private GameObject player;
	public GameObject gameOverScoreText;
	public GameObject gameOverCoinText;
	public GameObject gameOverDistanceText;
	public int playerScore;
	public float playerDistance;
	public int playerCoin;
	private GameObject CoinText;
	public bool isShowingPanel;
	// Use this for initialization
	void Start () {
		playerCoin += PlayerPrefs.GetInt ("PlayerGold");
		Debug.Log (playerCoin);
		CoinText = GameObject.Find ("CoinTxt");
		CoinText.GetComponent<Text>().text = playerCoin.ToString();
		orginalPos = GameObject.Find ("OrginalPos");
		player = GameObject.Find ("Player");
		// Without unparenting, the marker could move with its parent and the distance would not
		// grow.
		orginalPos.transform.parent = null;
		scoreText = GameObject.Find ("ScoreTxt");
	}
	// Update is called once per frame
	void Update () {	
		 playerScore = (int)Time.timeSinceLevelLoad;
		scoreText.GetComponent<Text>().text = playerScore.ToString();
		playerDistance = player.transform.position.z - orginalPos.transform.position.z;
		// isShowingPanel acts as a one-shot request: the next frame copies the three values into
		// the game over texts and clears the flag. Distance is truncated, so 12.9 shows as 12.
		if (isShowingPanel) {
			gameOverScoreText.GetComponent<Text>().text = playerScore.ToString();
			gameOverCoinText.GetComponent<Text>().text = playerCoin.ToString();
			gameOverDistanceText.GetComponent<Text>().text = ((int)playerDistance).ToString();
			isShowingPanel = false;
		}
	}
}
