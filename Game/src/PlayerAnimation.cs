using UnityEngine;

// The player: holds the weapon in hand.
public class PlayerAnimation : MonoBehaviour
{
	public int weaponID;

	// Takes a weapon the save owns, or any weapon when forced; says whether it switched.
	public bool changeWeapon (int id, bool force)
	{
		if (!force && Global.savedata.getWeapon (id).id == 0)
			return false;
		weaponID = id;
		return true;
	}
}
