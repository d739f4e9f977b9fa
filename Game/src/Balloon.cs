using System.Collections;
using UnityEngine;

// A balloon (GameControl.balloons): one hit pops it.
public class Balloon : BattleTarget
{
	protected override IList List { get { return GameControl.balloons; } }

	public Balloon ()
	{
		hp = 1;
	}

	public void ShootBalloon (int att, int score, GameObject bullet, JoyControl controller)
	{
		Hit (att);
	}
}
