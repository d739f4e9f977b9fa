/*
 * Lets player 1 buy the role they are trying out. OnEnable loads that role's record and shows its
 * note and price. Buy pays when the diamond balance covers the price, records the role, shows a
 * success popup and returns to the shop. When the balance is short, it either opens a top-up panel
 * whose callback repeats the same purchase steps, or shows a notice while the daily login is
 * showing.
 */
using UnityEngine;

public class TryRoleGameOver : MonoBehaviour {

    public UIControl uicontrol;
    public GameObject rechargeUI;//credit / rechargeUI
    public UILabel price;
    public UILabel note;

    Role roleInfo;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnEnable() {
        // roleInfo is set only here, so Buy uses the role that was current when the panel last
        // opened.
        roleInfo = Global.localdb.getRoleInfo(GameManager.nowRoleIDP1);
        note.text = roleInfo.note;
        price.text = "X " + roleInfo.rPrice;
    }

    public void CloseRecharge() {
        rechargeUI.SetActive(false);
        // Closing the top-up panel hands TV input back to this panel.
        uicontrol.ChangeTVControl(gameObject);
    }

    public void Buy() {
        // Pays from the diamond balance (account.rmb); the first argument 0 leaves the other
        // currency unchanged.
        if (Global.savedata.account.rmb >= roleInfo.rPrice) {
            Global.savedata.updateMoney(0, -roleInfo.rPrice);
            Global.savedata.buyRole(roleInfo.id);

			GameObject buySuccess = Instantiate (Resources.Load ("Prefabs/UI/buySuccess")) as GameObject;
			buySuccess.transform.SetParent(uicontrol.transform);
			// The popup is parented under uicontrol and reset to that UI's origin at unit scale.
			buySuccess.transform.localPosition = Vector3.zero;
			buySuccess.transform.localScale = Vector3.one;
			buySuccess.SetActive(true);

			uicontrol.BacktoShop();
        } else if (!GameManager.showDailyLogin){
            // The top-up panel's callback checks the balance again, since a top-up may still fall
            // short.
            uicontrol.OpenSelectRechargePanel(roleInfo.rPrice, 0, "", () =>
            {
                if (Global.savedata.account.rmb >= roleInfo.rPrice)
                {
                    Global.savedata.updateMoney(0, -roleInfo.rPrice);
                    Global.savedata.buyRole(roleInfo.id);

                    GameObject buySuccess = Instantiate(Resources.Load("Prefabs/UI/buySuccess")) as GameObject;
                    buySuccess.transform.SetParent(uicontrol.transform);
                    buySuccess.transform.localPosition = Vector3.zero;
                    buySuccess.transform.localScale = Vector3.one;
                    buySuccess.SetActive(true);

                    uicontrol.CloseSelectRechargePanel();
                    uicontrol.BacktoShop();
                }
            });
        } else {
            // Reached only while the daily login is showing, so no top-up panel opens over it.
            uicontrol.Notice("钻石不足！");
        }
    }
    
}
