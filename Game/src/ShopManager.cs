using UnityEngine;

/// <summary>
/// The main menu's shop: its coin and diamond counts, and the role detail (of role roleId) whose buy
/// button gives way to the in-use mark once that role is bought and in use.
/// </summary>
public class ShopManager : MonoBehaviour
{
	public UILabel coinLabel, jewelLabel;
	public int roleId;
	public GameObject buyRoleBtn, roleInUse;

	public void UpdateUiInfo()
	{
		coinLabel.text = Global.savedata.account.coin + string.Empty;
		jewelLabel.text = Global.savedata.account.rmb + string.Empty;
	}

	public void ChangeRoleDetailTvBtn()
	{
		bool inUse = Global.savedata.account.role == roleId;
		buyRoleBtn.SetActive(!inUse);
		roleInUse.SetActive(inUse);
	}
}
