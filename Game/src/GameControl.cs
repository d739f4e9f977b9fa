using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The battle: the lists of what the skills can hit (each member is listed while enabled) and the
/// three skill items. A skill fires only during a round with something there for it, and says
/// whether it fired, so UseItem spends an item only then. Bomb and vortex go off at this object.
/// </summary>
public class GameControl : MonoBehaviour
{
	public static List<MonsterFather> monsters = new List<MonsterFather> ();
	public static List<Obstacle> obstacles = new List<Obstacle> ();
	public static List<Balloon> balloons = new List<Balloon> ();
	public static List<MonsterWeapon> monsterweapons = new List<MonsterWeapon> ();
	// Monsters multiply their hp by this level when they start.
	public static int monsterLevel = 1;
	public float bombRange = 5f;
	public int bombAtt = 100;

	void Awake ()
	{
		// Drops what an earlier battle left destroyed in the lists.
		monsters.RemoveAll (m => !m);
		obstacles.RemoveAll (o => !o);
		balloons.RemoveAll (b => !b);
		monsterweapons.RemoveAll (w => !w);
	}

	public void SetMonsterLevel (int level)
	{
		monsterLevel = level;
	}

	public bool useRedSkill ()
	{
		if (!CanUse (monsters.Count + obstacles.Count + balloons.Count))
			return false;
		GameManager.Boom (transform.position, bombRange, bombAtt, JoyControl.P1);
		return true;
	}

	public bool useBlueSKill ()
	{
		if (!CanUse (monsters.Count + monsterweapons.Count))
			return false;
		GameManager.VortexBig (transform.position, JoyControl.P1);
		return true;
	}

	public bool useYellowSkill ()
	{
		if (!CanUse (monsters.Count))
			return false;
		GameManager.FireRain (JoyControl.P1);
		return true;
	}

	private bool CanUse (int targets)
	{
		return GameManager.gameproduce == GameProduce.GAMING && targets > 0;
	}
}
