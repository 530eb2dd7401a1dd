using UnityEngine;

/// <summary>
/// ExecuteInEditMode also runs these in the editor; both methods are empty.
/// </summary>
[ExecuteInEditMode]
public class AutoDisable : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
