/*
 * Flies an energy pickup toward the matching player's weapon bar after a half-second pause, then
 * adds its energy to that player's weapon energy on arrival; JoystickA means player one and any
 * other controller player two.
 */
using UnityEngine;
using System.Collections;

public class EnergyBall : MonoBehaviour {

	// Use this for initialization
	public JoyControl controller;
	public float speed = 5f;
	public int energy=10;
	 Vector2 targetPos;
	 bool fly;
	void Start () {
		
		
		
		if (controller== JoyControl.JoystickA)
		{
			targetPos = GameObject.FindWithTag("weaponSlider").transform.position;
		
		}else
		{
			targetPos = GameObject.FindWithTag("weaponSlider2P").transform.position;
		}
		
		StartCoroutine (waitFly (0.5f));
	}
	
	// Update is called once per frame
	void Update () {
	
		if (fly) {
				
			
			// Moving a fixed fraction of the remaining gap each frame eases the ball in; at speed
			// 5 and 60 fps it covers about a sixth of the distance per frame.
			transform.position = Vector2.Lerp (transform.position, targetPos, speed * Time.deltaTime*2.0f);

			if (Vector2.Distance (transform.position, targetPos) < 0.1f) {
				
				// Destroy takes effect at the end of the frame, so the energy below is still
				// credited.
				Destroy (gameObject);
				
				if (controller== JoyControl.JoystickA)
				{
					GameManager.weaponEnergy1P += energy;
				}else
				{
					GameManager.weaponEnergy2P += energy;
				}
				
			
			}
		}
	}
	
	IEnumerator waitFly(float time)
	{
			yield return new WaitForSeconds (time);
		
		    fly = true;
	}
}
