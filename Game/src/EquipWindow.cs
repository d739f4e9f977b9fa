/*
 * Shows the first weapon of the saved comma-separated weapon list on the first weapon spine slot,
 * or hides that slot when the entry is 0. This runs on Start and on any later updateEquip call,
 * but only while the window is active.
 */
using UnityEngine;

public class EquipWindow : MonoBehaviour
{
	public SkeletonAnimation[] roleSkeletons;
	public SkeletonDataAsset[] skeletondataAssets;
	
	public SkeletonAnimation[] weaponskeletonAnimationArr;
	
	
	void Start ()
	{
		updateEquip();
	}

	public void updateEquip ()
	{
		if (this.gameObject.activeSelf) {
			
			

			string[] weaponids = Global.savedata.account.weapon.Split (',');

			int weaponid = int.Parse (weaponids [0]);
			
			if (weaponid != 0) {
				weaponInfo weapon = Global.localdb.getWeaponInfo (weaponid);
				
				weaponskeletonAnimationArr [0].gameObject.SetActive (true);
				weaponskeletonAnimationArr [0].name=weapon.id.ToString();
				// atlasasset is 1-based, so atlasasset 1 uses skeletondataAssets[0].
				weaponskeletonAnimationArr [0].skeletonDataAsset = skeletondataAssets [weapon.atlasasset - 1];

				
				weaponskeletonAnimationArr [0].AnimationName = weapon.region;
				
				// Reset rebuilds the skeleton so the new data asset and animation take effect.
				weaponskeletonAnimationArr [0].Reset ();
				
				// Weapons 1 and 3 are drawn at scale 130 and all others at 80.
				if( weapon.id==1|| weapon.id==3)
					weaponskeletonAnimationArr[0].transform.localScale = new Vector3(130f,130f,0f);
				else
					weaponskeletonAnimationArr[0].transform.localScale = new Vector3(80f,80f,0f);
				
			} else {
				
				weaponskeletonAnimationArr [0].name="0";
				weaponskeletonAnimationArr [0].gameObject.SetActive (false);
			}
			
		}
	}
}
