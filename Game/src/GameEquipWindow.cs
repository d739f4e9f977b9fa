/*
 * Runs the in-game weapon bar. Each child of this object is one slot, taken in hierarchy order,
 * and slot i shows the i-th entry of the saved comma-separated weapon list. Start hides slots with
 * no weapon or with 0, shows each weapon's spine and bullet count, and highlights slot nowidx.
 * Update keeps the selected slot's bullet count current. Clicking a slot switches the player's
 * weapon, while clicking the weapon already in use buys ammunition instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameEquipWindow : MonoBehaviour
{
	private string[]  equips;
	
	private List<GameObject> chooseEffects = new List<GameObject> ();
	
	private List<UILabel> labels = new List<UILabel> ();
	
	private List<UILabel> bulletLabels = new List<UILabel> ();
	

	
	private List<SkeletonAnimation> weaponskeletonAnimationArr = new List<SkeletonAnimation> ();
	
	private int nowidx;
	
	private GameObject subNumberObj;

	// Use this for initialization
	public void Start ()
	{
		// Prefab for the floating cost number that InitSubCoinObj spawns.
		subNumberObj = Resources.Load("Prefabs/UI/subNumberObj") as GameObject;
	
		
		equips = Global.savedata.account.weapon.Split (',');
		
	
		// The four lists share one index per slot; each child must contain choose, Label, bullet
		// and 0 children, or Start throws.
		foreach (Transform child in this.transform) {
				
			this.chooseEffects.Add (child.FindChild ("choose").gameObject);
				
			this.labels.Add (child.FindChild ("Label").GetComponent<UILabel> ());
				
			this.bulletLabels.Add (child.FindChild ("bullet").GetComponent<UILabel> ());
				
			this.weaponskeletonAnimationArr.Add (child.FindChild ("0").GetComponent<SkeletonAnimation> ());
				
		}
		
		for (int i=0; i<labels.Count; i++) {
			
			// A slot is hidden when the list is shorter than the slot count or when its entry is
			// 0.
			if (i >= equips.Length || equips [i] == "0"){
				labels [i].transform.parent.gameObject.SetActive (false);
			  
				weaponskeletonAnimationArr [i].gameObject.SetActive(false);
			}else {
					
				// The label shows the raw weapon id string.
				labels [i].text = equips [i];
					
				int id = int.Parse (equips [i]);
					
				ShowWeaponSpine (id, i);
					
			}
				
		}
		
		for (int i=0; i<bulletLabels.Count; i++) {
			
			if (i >= equips.Length || equips [i] == "0")
				bulletLabels [i].transform.parent.gameObject.SetActive (false);
			else {
					
				bulletLabels [i].text = Global.savedata.getWeapon (int.Parse (equips [i])).bulletNumber + string.Empty;
				
				
			}
				
		}
		
		for (int i=0; i<chooseEffects.Count; i++) {
			chooseEffects [i].SetActive (false);
		}
		
		// nowidx starts at 0, so the first slot stays highlighted until a weapon is chosen.
		chooseEffects [nowidx].SetActive (true);
	}
	
	//用于更新子弹数量
	void Update(){
		// This reads the save every frame, so nowidx must point to a slot that has a weapon entry.
		this.bulletLabels [nowidx].text = Global.savedata.getWeapon (int.Parse (equips [nowidx])).bulletNumber + string.Empty;
	}
	
	public void ClickEquip (GameObject obj)
	{
			
		// The slot number is the last character of the clicked object's name and is 1-based; e.g.
		// Equip2 gives idx 2 and reads equips[1].
		int idx = int.Parse (obj.name[obj.name.Length-1] + string.Empty);
			

		
		int id = int.Parse (equips [idx - 1]);
						
		if (id != 0) {
				
			if(GameManager.nowWeaponID!=id)
			{
				// The highlight and nowWeaponID change only when changeWeapon accepts the switch.
				if(GameManager.playerObj.GetComponent<PlayerAnimation>().changeWeapon (id,false))
				{
					
						GameManager.nowWeaponID=id;
						for (int i=0; i<this.chooseEffects.Count; i++) {
								this.chooseEffects [i].SetActive (false);
						}
						nowidx = idx - 1;
						this.chooseEffects [nowidx].SetActive (true);
				}
						
				
					
		    }else
		    {
		    	
				weaponInfo wp=Global.localdb.getWeaponInfo(id);

				// Ammo is bought only for weapons with bulletcount below 1000, and only when coins
				// cover bulletmoney; e.g. a price of 200 with 150 coins does nothing.
				if(wp.bulletcount<1000&&Global.savedata.account.coin>=wp.bulletmoney)
				{
					Global.savedata.updateMoney(-wp.bulletmoney,0);
					// Coins are deducted before the bullets are added.
					Global.savedata.buyBullet(id,wp.bulletcount);
					
					
					this.InitSubCoinObj(obj.transform,wp.bulletmoney);
					
				}
				
		    }
		}
			
					
	}
	
	
	
	/// <summary>
	/// Spawns the -N cost label at the clicked slot's origin and parents it to the slot.
	/// </summary>
	private void InitSubCoinObj(Transform pos,int submnumber)
	{
			GameObject SubCoinObj = Instantiate(subNumberObj) as GameObject;
			SubCoinObj.transform.parent=pos;
			SubCoinObj.transform.localPosition=Vector3.zero;
			SubCoinObj.transform.localScale=new Vector3(1.535f,1.535f,0f);
			SubCoinObj.transform.FindChild("Number").GetComponent<UILabel>().text="-"+submnumber;
	}
	
	
	private void ShowWeaponSpine (int weaponID, int index)
	{
			
		weaponInfo weapon = Global.localdb.getWeaponInfo (weaponID)	;
			
			
			weaponskeletonAnimationArr [index].gameObject.SetActive (true);
				

			
			weaponskeletonAnimationArr [index].AnimationName = weapon.region;
				
			weaponskeletonAnimationArr [index].Reset ();
			
			// Weapons with bulletcount above 1000 get no bullet label.
			if(weapon.bulletcount>1000)
			{
				bulletLabels [index].gameObject.SetActive(false);
			}
		
	}
	
	
	
	/// <summary>
	/// Moves the highlight to idx and makes that the slot Update refreshes; idx is 0-based, unlike
	/// the digit in ClickEquip's object name.
	/// </summary>
	public void SetChoose (int idx)
	{
		nowidx = idx;
		for (int i=0; i<this.chooseEffects.Count; i++) {
				
			if (i == idx)
				this.chooseEffects [i].SetActive (true);
			else
				this.chooseEffects [i].SetActive (false);
		}
	}
}
