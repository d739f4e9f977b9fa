/*
 * Fills a pre-level screen. On Start it looks up the current level's prop weapon and shows its
 * name and spine animation. ShowRoleMessage separately shows a role name sprite and label for
 * currentID, and both UI targets are optional and checked before use.
 */
using UnityEngine;

public class LeadHero : MonoBehaviour
{
	//选择了第几个角色
	public int currentID = 1;
	//角色物体数组
	public GameObject[] heros;
	//角色名图片，可以没有
	public UISprite roleNameSprite; 
	//角色名文本，可以没有
	public UILabel roleNameLabel;
	private Role currentRole;
     //武器spine 处理武器效果
    public SkeletonAnimation weaponskeletonAnimation;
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
	
	void OnEnable ()
	{
        
	}
	
	private void ShowRoleMessage ()
	{
		
			// Role rows are read at currentID+1, so currentID 1 reads role 2.
			currentRole=Global.localdb.getRoleInfo(currentID+1);
		
			if (roleNameSprite != null) {
				
				// A null name hides the sprite instead of assigning an empty sprite name.
				if(currentRole.name!=null)
				{
					roleNameSprite.spriteName = currentRole.name;
					roleNameSprite.MakePixelPerfect();
				}else
				{
					roleNameSprite.gameObject.SetActive(false);
				}
					
			}
			
			if (roleNameLabel != null) {
				
				// The label text is fixed for currentID 1–4; for 5 or any other value the label
				// keeps its previous text.
				switch(currentID)
				{
				case 1:
					roleNameLabel.text = "猴赛雷";
                    break;
				case 2:
					roleNameLabel.text = "熊泰猫";
					break;
				case 3:
					roleNameLabel.text = "奥巴牛";
					break;
				case 4:
					roleNameLabel.text = "羊咩咩";
					break;
				case 5:
					break;
				}
				
				
			}
		
		
	}
	
	private void PropoWeapon()
	{
		levelInfo levelinfo = Global.localdb.getlevelInfo (GameManager.currentLevel);
		//获取当前关卡的武器ID
		currentWeaponID = levelinfo.propweapon;
        // A level without a prop weapon shows a single space and leaves the spine untouched, and
        // currentWeapon stays unset.
        if (currentWeaponID == 0)
        {
            if (weaponNameLabel)
            weaponNameLabel.text = " ";
			   return;
        }
		
		//武器信息
		currentWeapon = Global.localdb.getWeaponInfo (currentWeaponID);
		
		if (weaponNameLabel)
			weaponNameLabel.text = currentWeapon.name;
		if (weaponskeletonAnimation) {
			weaponskeletonAnimation.AnimationName = currentWeapon.region;
			weaponskeletonAnimation.Reset ();
		}
				
	}
}
