using UnityEngine;

public class excQuit : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Debug.Log("Quitting application");
			// Application.Quit does nothing in the Editor; only a built player closes.
			Application.Quit();
		}
	}
}
