using System.Collections;

// An obstacle of the battle (GameControl.obstacles).
public class Obstacle : BattleTarget
{
	protected override IList List { get { return GameControl.obstacles; } }

	public void LoseHp (int att)
	{
		Hit (att);
	}
}
