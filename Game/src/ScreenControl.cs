using System;
using UnityEngine;

/// <summary>
/// What the main menu (MainMenu) and the battle screen (UIControl) share: the remote handed between
/// panels, the notes, and the select-recharge, confirm and exchange panels the scene sets.
/// </summary>
public class ScreenControl : MonoBehaviour
{
	public GameObject selectRechargePanel, enterRechargePanel, exchangePanel;
	public bool canCloseSelectRechargePanel = true;
	public ControlUITV controlTV;
	public ControlUITV lastcontrolTV;

	/// <summary>
	/// As StartMenu.ChangeTVControl: null goes back to the previous control (none on a screen without
	/// a control of its own); an object without a ControlUITV is ignored.
	/// </summary>
	public void ChangeTVControl(GameObject next)
	{
		if (next == null)
		{
			if (controlTV)
				controlTV.enabled = false;
			controlTV = lastcontrolTV;
			if (controlTV)
				controlTV.enabled = true;
		}
		else if (next.GetComponent<ControlUITV>())
		{
			lastcontrolTV = controlTV;
			if (controlTV)
				controlTV.enabled = false;
			controlTV = next.GetComponent<ControlUITV>();
			controlTV.enabled = true;
		}
	}

	public void Notice(string n)
	{
		GameObject note = Instantiate(Resources.Load("Prefabs/UI/Note")) as GameObject;
		note.transform.parent = transform;
		note.GetComponent<Notice>().setNote(n);
	}

	/// <summary>
	/// Opens the select-recharge RechargeUI for the price wanted: it picks the tier when enabled, and
	/// runs action once after a paid purchase.
	/// </summary>
	public void OpenSelectRechargePanel(int rmb, int coin, string text, Action action)
	{
		RechargeUI recharge = selectRechargePanel.GetComponent<RechargeUI>();
		recharge.payRMBPrice = rmb;
		recharge.payCOINPrice = coin;
		recharge.customBuy = action;
		if (!string.IsNullOrEmpty(text))
			recharge.noteLabel.text = text;
		Open(selectRechargePanel);
	}

	// Refused while its payment is open.
	public void CloseSelectRechargePanel()
	{
		if (canCloseSelectRechargePanel)
			Close(selectRechargePanel, null);
	}

	public void OpenEnterRechargePanel()
	{
		Open(enterRechargePanel);
	}

	public void CloseEnterRechargePanel()
	{
		Close(enterRechargePanel, null);
	}

	// The remote goes back to the panel that opened the exchange.
	public void CloseExchangePanel(GameObject enterPanel)
	{
		Close(exchangePanel, enterPanel);
	}

	protected void Open(GameObject panel)
	{
		panel.SetActive(true);
		ChangeTVControl(panel);
	}

	// back null: the control before the panel's. The remote moves only if the panel held it.
	protected void Close(GameObject panel, GameObject back)
	{
		panel.SetActive(false);
		if (controlTV && controlTV.gameObject == panel)
			ChangeTVControl(back);
	}
}
