using UnityEngine;

// A balloon: listed in GameControl.balloons while enabled, popped (destroyed) when its hp runs out.
public class Balloon : MonoBehaviour
{
	public int hp = 1;

	void OnEnable ()
	{
		GameControl.balloons.Add (this);
	}

	void OnDisable ()
	{
		GameControl.balloons.Remove (this);
	}

	public void ShootBalloon (int att, int score, GameObject bullet, JoyControl controller)
	{
		hp -= att;
		if (hp <= 0) {
			GameControl.balloons.Remove (this);
			Destroy (gameObject);
		}
	}
}
