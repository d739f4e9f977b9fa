/*
 * A confirm dialog that turns diamonds into coins at 1000 coins per diamond when the player lacks
 * coins. Refresh must run first: it shows the panel and records both the opening panel and the
 * diamond price. Yes either pays or opens recharge, and No just closes. It works under either a
 * MainMenu or a UIControl host, and uses mainmenu whenever it is set.
 */
using UnityEngine;

public class ExchangePanel : MonoBehaviour {
	public MainMenu mainmenu;
	public UIControl uicontrol;
	GameObject enterPanel;
	private int needdiamond;
	// Use this for initialization
	void Awake()
	{
		this.transform.FindChild("YesBtn").GetComponent<UIButton>().onClick.Add(new EventDelegate( ClickYes));
		this.transform.FindChild("NoBtn").GetComponent<UIButton>().onClick.Add(new EventDelegate(ClickNo));
	}
	
	void ClickYes()
	{
		// With too few diamonds, the recharge panel opens for the price; it picks a tier by what is missing.
		if(Global.savedata.account.rmb>=needdiamond)
		{	
		   // Adds needdiamond*1000 coins and removes needdiamond diamonds in a single call.
		   Global.savedata.updateMoney(needdiamond*1000,-needdiamond);
		   if(mainmenu)
		   {
		       mainmenu.Notice("兑换成功");
			   mainmenu.CloseExchangePanel(enterPanel);	
		   }else
		   {
		   	   uicontrol.Notice("兑换成功");
			   uicontrol.CloseExchangePanel(enterPanel);	
		   }
		   
		   this.transform.gameObject.SetActive(false);
		}else
		{
			if(mainmenu)
		   {
			   mainmenu.OpenSelectRechargePanel(needdiamond,0,string.Empty,()=>{
				   mainmenu.CloseSelectRechargePanel();
			   });
			   
		   }else
		   {
			   uicontrol.OpenSelectRechargePanel(needdiamond,0,string.Empty,()=>{
				   uicontrol.CloseSelectRechargePanel();
			   });
		   }
			
		}	
	}
	
	void ClickNo()
	{
		if(mainmenu)
		   mainmenu.CloseExchangePanel(enterPanel);
		else
		   uicontrol.CloseExchangePanel(enterPanel);
		
		this.transform.gameObject.SetActive(false);
	}
	
	public void Refresh(int needcoin,GameObject enterpanel)
	{
		enterPanel=enterpanel;
		this.transform.gameObject.SetActive(true);
		this.transform.FindChild("Label").GetComponent<UILabel>().text="金币不足,可用钻石快速兑换";
		// Rounding up makes the coins bought cover the shortfall; e.g. 2500 missing coins costs 3
		// diamonds and buys 3000 coins.
		needdiamond=Mathf.CeilToInt(needcoin/1000.0f);
		this.transform.FindChild("jewel").GetComponent<UILabel>().text=string.Empty+needdiamond;
		this.transform.FindChild("coin").GetComponent<UILabel>().text=string.Empty+(needdiamond*1000);
	}
}
