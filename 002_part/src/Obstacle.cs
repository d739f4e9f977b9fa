using UnityEngine;

// An obstacle of the battle: listed in GameControl.obstacles while enabled, destroyed when its hp runs out.
public class Obstacle : MonoBehaviour
{
	public int hp = 100;

	void OnEnable ()
	{
		GameControl.obstacles.Add (this);
	}

	void OnDisable ()
	{
		GameControl.obstacles.Remove (this);
	}

	public void LoseHp (int att)
	{
		hp -= att;
		if (hp <= 0) {
			GameControl.obstacles.Remove (this);
			Destroy (gameObject);
		}
	}
}
