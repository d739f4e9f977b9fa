/*
 * Each frame, moves this UI element onto the head of player one, or of player two when
 * fllowPlayer2 is set, by converting the head's world position into UI space.
 */
using UnityEngine;

public class FllowPlayerHeadUI : MonoBehaviour {

	// Use this for initialization
	public bool fllowPlayer2;
	
	private Transform targetTransform;
	
	private string _target = "Player";
	void Start () {
		
		if(fllowPlayer2)
		{
			_target = "Player2P";
		}
		
		// If the head child is missing, targetTransform stays null and Update leaves the element
		// where it is.
		targetTransform = GameObject.FindWithTag(_target).transform.FindChild("head");
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(targetTransform)
		{
			transform.position = GameManager.WorldToUI( targetTransform.position);
			
			// The offset is applied after the conversion, so it lifts the element 20 local UI
			// units above the head.
			transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y+20f,0f);
		}
	}
}
