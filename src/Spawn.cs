using UnityEngine;
using System.Collections.Generic;
public class Spawn : MonoBehaviour {
	List<GameObject> itemsList ;
	public float spawnDelay;
	public GameObject[] items;
	GameObject player;
	float xSpawnPos;
	public int emptyPercent;
	bool isSpawnEmpty = false;
	public float randomSpawnRange;
	public bool increaseVelocityTurn =false;
	public int seedNumber;
	public float spawnIncreaseRatio =0.1f;
	int spawnTimeIncreaseCount =1;
	System.Random rnd;
	// Use this for initialization
	void Start () {
		player = GameObject.Find("Player");
		itemsList = new List<GameObject>();
		rnd = new System.Random(seedNumber);
		// This builds the pool once, one inactive copy of each prefab. Spawning never
		// instantiates, so at most items.Length obstacles are active at once.
		foreach(GameObject item in items) {
			GameObject tempItem = Instantiate(item,transform.position,transform.rotation) as GameObject;
			tempItem.SetActive(false);
			itemsList.Add(tempItem);
		}
		 
		InvokeRepeating("SpawnItem",1f,spawnDelay);
	}
	
	// Update is called once per frame
	void Update () {
		if(increaseVelocityTurn ==true) {
			CancelInvoke("SpawnItem");
			// Each speed-up shortens the repeat delay by spawnTimeIncreaseCount times
			// spawnIncreaseRatio. With the defaults, 1.5s becomes 1.4s.
			spawnDelay-=spawnTimeIncreaseCount *spawnIncreaseRatio;
			// The repeat has to be cancelled and restarted, because InvokeRepeating keeps the
			// interval it was started with.
			InvokeRepeating("SpawnItem",1f,spawnDelay);
			increaseVelocityTurn =false;
		}
	}
	void SpawnItem(){
		shuffleList();
		int i = UnityEngine.Random.Range(0,100);
		// Random.Range(0,100) returns 0 to 99, so an emptyPercent of 20 skips a spawn for 20
		// values out of 100.
		if(i<emptyPercent) {
			return;
		}
		// The first inactive item in the shuffled list is placed and activated. When all are
		// active, nothing spawns.
		for(int j=0;j<itemsList.Count;j++) {
			if(itemsList[j].activeInHierarchy == false) {
				itemsList[j].transform.position = new Vector3(transform.position.x,transform.position.y,transform.position.z+randomSpawnRange);
				itemsList[j].transform.rotation = transform.rotation;
				itemsList[j].SetActive(true);
				break;
			}
		}
	}
	void shuffleList() {
		// This is a Fisher-Yates swap over the pool, driven by the generator seeded once with
		// seedNumber in Start, so each call shuffles anew.
		for(int i =itemsList.Count;i>1;i--){
			int k = rnd.Next(i);
			GameObject temp = itemsList[i-1];
			itemsList[i-1] = itemsList[k];
			itemsList[k] = temp;
		}
	}
	
}
