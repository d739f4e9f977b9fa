using UnityEngine;
using System.Collections;

// Something the skills hit: listed in its GameControl list while enabled, destroyed when its hp runs out.
public abstract class BattleTarget : MonoBehaviour
{
	public int hp = 100;

	protected abstract IList List { get; }

	void OnEnable ()
	{
		List.Add (this);
	}

	void OnDisable ()
	{
		List.Remove (this);
	}

	protected void Hit (int att)
	{
		hp -= att;
		if (hp <= 0) {
			List.Remove (this);
			Destroy (gameObject);
		}
	}
}
