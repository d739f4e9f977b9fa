/*
 * A monster bullet the skills can hit; LoseHp lowers its hp and destroys it at zero or below.
 */
using System.Collections;

// A monster's bullet (GameControl.monsterweapons).
public class MonsterWeapon : BattleTarget
{
	protected override IList List { get { return GameControl.monsterweapons; } }

	public void LoseHp (int att)
	{
		Hit (att);
	}
}
