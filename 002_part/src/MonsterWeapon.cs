using UnityEngine;

// A monster's bullet: listed in GameControl.monsterweapons while enabled, destroyed when its hp runs out.
public class MonsterWeapon : MonoBehaviour
{
	public int hp = 100;

	void OnEnable ()
	{
		GameControl.monsterweapons.Add (this);
	}

	void OnDisable ()
	{
		GameControl.monsterweapons.Remove (this);
	}

	public void LoseHp (int att)
	{
		hp -= att;
		if (hp <= 0) {
			GameControl.monsterweapons.Remove (this);
			Destroy (gameObject);
		}
	}
}
