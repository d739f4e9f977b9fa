/*
 * Deactivates itself on Start; each later enable restarts the attached audio and hides the object
 * again after time seconds.
 */
using UnityEngine;
using System.Collections;


public class WaitHiding : MonoBehaviour {

	public float time = 3;

	// Use this for initialization
	void Start () {
		gameObject.SetActive(false);
	}
	[HideInInspector] public int lastInitCount = -1;
	
	void OnEnable(){
		StartCoroutine(waitHide());
	}

	IEnumerator waitHide(){
		audio.Stop();
		audio.Play();

		yield return new WaitForSeconds(time);

		gameObject.SetActive(false);
	}


	
}
