using UnityEngine;

public class ShowPayNote : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The note stays visible only when touch buttons are off and an order check is needed.
		if (GameManager.showFightTouchButtons) {
			gameObject.SetActive (false);
		} else if (!StartMenu.IsCheckOrder) {
			gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
