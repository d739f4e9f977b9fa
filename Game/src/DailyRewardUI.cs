/*
 * Drives one day's slot in the daily reward panel. Start loads that day's reward row, works out
 * from the saved last-claim time whether a claim is open today, and parses the reward item list.
 * updateInfo then picks the icon, the label and a greyed or active look by comparing the day with
 * the saved reward day counter. TakeReward grants either the weapon or the items, records the
 * claim and closes the panel one second later. The cantake flag links the displayed state to
 * whether a click pays out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DailyRewardUI : MonoBehaviour {
	private MainMenu main;
	public GameObject haveTakeReward;
	public UISprite icon;
	public UILabel jewelNumberLabel;
	int dayid;
	private dailyReward info;
	public bool cantake;
	private bool firstday;
	private bool secondday;
	public GameObject lockObj;
	SkeletonAnimation skeletonanimation;
	List<int> rewardids = new List<int>();
    List<int> rewardcounts = new List<int>();

	public DailyRewardUI ()
	{
	}

	void Awake ()
	{
		// This overrides any icon assigned in the Inspector, and the child path
		// backgrounds/jewelSprite must exist or this line throws.
		icon = transform.FindChild ("backgrounds").FindChild ("jewelSprite").GetComponent<UISprite> ();

		// The weapon child is optional; without it skeletonanimation stays null and updateInfo
		// skips every animation step.
		if (transform.FindChild ("weapon")) {
			skeletonanimation=transform.FindChild ("weapon").GetComponent<SkeletonAnimation>();
			skeletonanimation.transform.gameObject.SetActive(true);
		}
	}

	// Use this for initialization
	void Start ()
	{
		lockObj.SetActive (false);
		main = GameObject.Find ("MainMenu").GetComponent<MainMenu> ();
		//点击的是几天领取
		dayid = int.Parse (this.name [this.name.Length - 1] + string.Empty);
		// dayid comes from the last character of the object's name, so day3 gives 3 and only days
		// 1–9 can be encoded; it selects this slot's reward row.
		info = Global.localdb.getDailyrewardInfo (dayid);
		jewelNumberLabel.text = info.itemname;

		//领取奖励的时间
		System.DateTime tranday;

		// A missing or unparsable claim time counts as never having claimed, which sets firstday.
		if (System.DateTime.TryParse (Global.savedata.account.takerewardtime, out tranday)) {
				
			firstday = false;
			secondday = false;
		
			// A claim is open when today falls in a later year, or on a later day of the same
			// year, than the last claim; e.g. a last claim on day 364 and now day 2 of the next
			// year passes the year test.
			if (System.DateTime.Now.Year > tranday.Year
				|| (System.DateTime.Now.DayOfYear > tranday.DayOfYear && System.DateTime.Now.Year == tranday.Year)) {
				
				secondday = true;
						
			}
			else {
				// On the same day of year as the last claim, the slot shows as taken and greyed;
				// 135/255 is about 0.53 on each colour channel with full alpha.
				if (tranday.DayOfYear == System.DateTime.Now.DayOfYear) {
					secondday = false;
					haveTakeReward.SetActive (true);
					this.icon.color = new Color (135.0f / 255.0f, 135.0f / 255.0f, 135.0f / 255.0f, 255.0f / 255.0f);		
				}

			}
		} else {
			firstday = true;
		}
		
		// Only the slot whose day equals the saved reward counter can become claimable.
		if (Global.savedata.account.dailyreward == dayid) {
				
			if (firstday || secondday) {
						
				cantake = true;
						
				haveTakeReward.SetActive (false);
				this.icon.color = Color.white;
			} else {
				haveTakeReward.SetActive (true);
				this.icon.color = new Color (135.0f / 255.0f, 135.0f / 255.0f, 135.0f / 255.0f, 255.0f / 255.0f);
			}
		}

        //解析领取休息的列表
        string[] rewards = info.rewarditem.Split(',');
        rewardids.Clear();
        rewardcounts.Clear();
        
        for (int j = 0; j < rewards.Length; j++)
        {
            // Each comma-separated entry must have the form id*count; e.g. 101*5,102*2 gives ids
            // [101,102] and counts [5,2], kept in matching order for TakeReward.
            string[] itemandcount = rewards[j].Split('*');
            int itemid = int.Parse(itemandcount[0]);
            int count = int.Parse(itemandcount[1]);
            rewardids.Add(itemid);
            rewardcounts.Add(count);
        }

		updateInfo ();
		
	}

	void OnEnable ()
	{
		
	}
	




	/// <summary>
	/// Relies on dayid, info, firstday and secondday being set by Start, so it must run after them;
	/// it also recomputes cantake.
	/// </summary>
	private void updateInfo ()
	{
		// A weapon reward is previewed only while the weapon is still unowned, as TakeReward grants
		// it; otherwise the slot shows the plain item.
		if (info.rewardweapon != 0)
		{   
			//判断是否有该武器
			if(Global.savedata.getWeapon(info.rewardweapon).id==0)
			{
			     weaponInfo weapon=Global.localdb.getWeaponInfo(info.rewardweapon);
			     //每天奖励武器，显示动画
			     if(skeletonanimation)
			     {
			     	  skeletonanimation.transform.gameObject.SetActive(true);
				      skeletonanimation.state.SetAnimation(0, weapon.region, true);
			     }
			     
			     icon.spriteName=weapon.image;
			     jewelNumberLabel.text=weapon.name;
			}else
			{
				icon.spriteName = info.iconname;
				jewelNumberLabel.text = info.itemname;  
				if(skeletonanimation)
			     {
			     	  skeletonanimation.transform.gameObject.SetActive(false);
			     }
			}
		} else  {
			icon.spriteName = info.iconname;
			jewelNumberLabel.text = info.itemname;  
			if(skeletonanimation)
			{
				skeletonanimation.transform.gameObject.SetActive(false);
			}
		}
			
		// Resizes the sprite to match the image just assigned.
		icon.MakePixelPerfect ();
		//判断是否领取过
		if (dayid < Global.savedata.account.dailyreward) {
			// Days before the saved counter show as taken and not claimable. The counter's own day
			// is claimable only with an open claim and otherwise keeps Start's grey look. Later
			// days show unlocked but not claimable.
			haveTakeReward.SetActive (true);
			icon.color = new Color (135.0f / 255.0f, 135.0f / 255.0f, 135.0f / 255.0f, 255.0f / 255.0f);	
			cantake = false;
		} else if (dayid == Global.savedata.account.dailyreward) {
			if (firstday || secondday) { 
				haveTakeReward.SetActive (false);
				icon.color = Color.white;
				cantake = true;
			}	
		} else {
				icon.color = Color.white;
				haveTakeReward.SetActive (false);	
				lockObj.SetActive (false);
				cantake = false;
		}
		
			
	}
	
	public void TakeReward ()
	{
		if (cantake) {
			// Clearing cantake first means another click before the panel closes reaches the
			// notice branch instead of paying out twice.
			cantake = false;
			haveTakeReward.SetActive (true);
			lockObj.SetActive (false);
			icon.color = new Color (135.0f / 255.0f, 135.0f / 255.0f, 135.0f / 255.0f, 255.0f / 255.0f);
			//解析领取奖励的item并发奖励
			//如果有武器奖励
			if (info.rewardweapon != 0)
			{   
				//判断是否有该武器
				if(Global.savedata.getWeapon(info.rewardweapon).id==0)
				{
			        // An unowned reward weapon is granted on its own and the item list is not
			        // paid; once the weapon is owned, the items are paid instead.
			        Global.savedata.buyWeapon(info.rewardweapon);
				}else
				{
						//发送奖励物品
				        for (int j = 0; j < rewardids.Count; j++)
				        {
				            Global.savedata.TakeReward(rewardids[j],rewardcounts[j]);
				        }
				}
				    
			}else
			{
				//发送奖励物品
			        for (int j = 0; j < rewardids.Count; j++)
			        {
			            Global.savedata.TakeReward(rewardids[j],rewardcounts[j]);
			        }
			}
	
			AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.propblood),this.transform.position);
		
			Global.savedata.TakeDailyReward ();
		
			// The one-second wait keeps the taken mark visible before MainMenu closes the panel.
			StartCoroutine (WaitCloseDailyRewardPanel ());
		
		} else {
			// Earlier, later and already-claimed slots all end up here.
			main.Notice ("无法领取");	
		}

	}
	
	/// <summary>
	/// Sets the button grid two levels up to start at this slot: days 1–4 map to columns 0–3 of row
	/// 0, and days 5–7 map to columns 0–2 of row 1, so day 6 gives XInit 1 and YInit 1; other days
	/// leave the position unchanged.
	/// </summary>
	private void SetChooseBtn ()
	{
		 
		ControlUITV uictrl = transform.parent.parent.GetComponent<ControlUITV> ();
		uictrl.nowBtn = null;
		// The switch sits inside the loop, so the position is written once per button, and with no
		// buttons it is never written.
		foreach (TVBtn btn in uictrl.buttons) {
			if (btn)
				btn.Choose (false);
			
			switch (dayid) {
			case 1:
				uictrl.XInit=0;
				uictrl.YInit=0;
				
				break;
			case 2:
				uictrl.XInit=1;
				uictrl.YInit=0;
				
				break;
			case 3:
				uictrl.XInit=2;
				uictrl.YInit=0;
				
				break;
			case 4:
				uictrl.XInit=3;
				uictrl.YInit=0;
				
				break;
			case 5:
				uictrl.XInit=0;
				uictrl.YInit=1;
				
				break;
			case 6:
				uictrl.XInit=1;
				uictrl.YInit=1;
				
				break;
			case 7:
				uictrl.XInit=2;
				uictrl.YInit=1;			
				break;
			default:
				break;
			}
				
			
		} 
		lockObj.SetActive (false);
		uictrl.OnEnable ();
	}
	
	IEnumerator WaitCloseDailyRewardPanel ()
	{
		yield return new WaitForSeconds (1.0f);
		main.CloseDailyRewardPanel ();
		
	}
	
	
}
