/*
 * Shows the current level's prop weapon before play: its name, its spine animation, and three stat
 * sliders filled from the weapon's UI value table. SetWeapon separately sets the weapon sprite
 * from any weapon id's image.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeadWeapon : MonoBehaviour
{
	//武器图片

    public UISprite weaponSprite;
	//武器spine 处理武器效果
      
    public SkeletonAnimation weaponskeletonAnimation;
    
	public SliderShowEffectUI[] weaponsliders;
	//当前武器信息
	private weaponInfo currentWeapon;
	
	//武器名称
	public UILabel weaponNameLabel;
	
	
	
		
	private int currentWeaponID=2;
	
	// Use this for initialization
	void Start ()
	{
		PropoWeapon();
		
	}

    public void SetWeapon(int id)
    {
        weaponSprite.spriteName=Global.localdb.getWeaponInfo(id).image;
    }
	
	
	
	
	private void PropoWeapon()
	{
		levelInfo levelinfo = Global.localdb.getlevelInfo (GameManager.currentLevel);
		//获取当前关卡的武器ID
		currentWeaponID = levelinfo.propweapon;
        // With no prop weapon, the name becomes a single space and the spine and sliders keep
        // their current state.
        if (currentWeaponID == 0)
        {
            if (weaponNameLabel)
            weaponNameLabel.text = " ";
			   return;
        }
		
		//武器信息
		currentWeapon = Global.localdb.getWeaponInfo (currentWeaponID);
		// The upgrade row is fetched with a fixed second argument of 1, and its level selects the
		// slider values below.
		weaponUpdate weaponupdate = Global.localdb.getWeaponupdateInfo (currentWeapon.id, 1);
		if (weaponNameLabel)
			weaponNameLabel.text = currentWeapon.name;
			
		if (weaponskeletonAnimation) {
			weaponskeletonAnimation.AnimationName = currentWeapon.region;
			weaponskeletonAnimation.Reset ();
		}
		
		// A non-empty slider array must hold at least three sliders.
		if (weaponsliders.Length>0) {
			// The table is flat, with one block per stat, and each block is maxlevel entries long.
			// With maxlevel 3 the indices for level 1 are 0, 3 and 6; otherwise blocks of 5 give
			// 0, 5 and 10.
			List<float> weaponsUI = Global.localdb.getWeaponUI (currentWeaponID);
			if (currentWeapon.maxlevel == 3) {
						
					
						
				if (weaponsUI.Count > 0) {
							
					weaponsliders [0].SetWeaponValue (weaponsUI [weaponupdate.level - 1], 0);
					weaponsliders [1].SetWeaponValue (weaponsUI [weaponupdate.level + 2], 0);
							
					weaponsliders [2].SetWeaponValue (weaponsUI [weaponupdate.level + 5], 0);
				}
						
			} else {
						
				if (weaponsUI.Count > 0) {
							
					weaponsliders [0].SetWeaponValue (weaponsUI [weaponupdate.level - 1], 0);
					weaponsliders [1].SetWeaponValue (weaponsUI [weaponupdate.level + 4], 0);
							
					weaponsliders [2].SetWeaponValue (weaponsUI [weaponupdate.level + 9], 0);
				}
						
			}
		}
	}
				
	



    
}
