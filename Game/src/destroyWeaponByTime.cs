/*
 * Waits time seconds after Start, then calls destroySelf on this object's WeaponInit, doing
 * nothing if there is none.
 */
using UnityEngine;
using System.Collections;

public class destroyWeaponByTime : MonoBehaviour {

	private WeaponInit weapon;
	public float time = 1;
	// Use this for initialization
	void Start () {
		weapon = GetComponent<WeaponInit> ();
		StartCoroutine (destroyself());
	}

	IEnumerator destroyself(){
		yield return new WaitForSeconds (time);
		if (weapon) {
			weapon.destroySelf();
		}
	}

}
