using UnityEngine;
using System.Collections;

/// <summary>
/// A monster: listed in GameControl.monsters while enabled. On the Move2 path it walks left at speed
/// unless frozen; it dies when its hp runs out or a vortex takes it.
/// </summary>
public class MonsterFather : MonoBehaviour
{
	public MonsterName monstername;
	public MovePath path;
	public Transform head;
	public bool invincible;
	public bool beenTraced;
	public int hp = 100;
	public float speed = 1f;
	public float frozeTime = 3f;
	private int frozen;

	void OnEnable ()
	{
		GameControl.monsters.Add (this);
	}

	void OnDisable ()
	{
		GameControl.monsters.Remove (this);
	}

	void Start ()
	{
		if (GameControl.monsterLevel > 1)
			hp *= GameControl.monsterLevel;
	}

	void Update ()
	{
		if (path == MovePath.Move2 && frozen == 0)
			transform.position += new Vector3 (-speed * Time.deltaTime, 0, 0);
	}

	public void Explose (int att, JoyControl controller)
	{
		if (hp <= 0)
			return;
		hp -= att;
		// GameManager.Boom walks the list with foreach, so the dead monster leaves it in OnDisable,
		// when it is destroyed at the end of the frame.
		if (hp <= 0)
			Destroy (gameObject);
	}

	public void Bigsorption (Vector2 pos, JoyControl controller)
	{
		GameControl.monsters.Remove (this);
		transform.position = pos;
		Destroy (gameObject);
	}

	public IEnumerator Froze (JoyControl controller)
	{
		frozen++;
		yield return new WaitForSeconds (frozeTime);
		frozen--;
	}
}
