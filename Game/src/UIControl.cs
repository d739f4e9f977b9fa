using UnityEngine;

/// <summary>
/// The battle screen (the object tagged "UIControl"): its buy-item panels and shop, the recharge
/// panels it shares with the main menu, and whether a battle item may be used now.
/// </summary>
public class UIControl : ScreenControl
{
	public GameObject buyItemPanel, buyItem03Panel, shopPanel;

	// While the battle runs and none of the screen's panels is open.
	public bool canUseBomb()
	{
		foreach (GameObject panel in new GameObject[] { buyItemPanel, buyItem03Panel, shopPanel, selectRechargePanel, enterRechargePanel, exchangePanel })
			if (panel && panel.activeInHierarchy)
				return false;
		return GameManager.gameproduce == GameProduce.GAMING;
	}

	public void OpenBuyItemPanel()
	{
		Open(buyItemPanel);
	}

	public void OpenBuyItem_03Panel()
	{
		Open(buyItem03Panel);
	}

	public void BacktoShop()
	{
		Open(shopPanel);
	}
}
