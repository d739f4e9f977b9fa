/*
 * Sets a price label once at start. rmb is first capped under GameManager's limit flags, then
 * hiden is turned off and show on. priceUnit gets either ￥ plus rmb or the SOLVOMEX exchange price
 * and name, wrapped in startStr and endStr.
 */
using UnityEngine;
using JalmeVan;

public class CyberChangeLabel : MonoBehaviour {
    public GameObject hiden;
    public GameObject show;
    public UILabel priceUnit;
    public int rmb;
    public string startStr = "";
    public string endStr = "";

    public void Start() {
        // With isLimitCost15, 20 becomes 15 and 4 becomes 3. With only isLimitCost2, 4 becomes 2.
        if (GameManager.isLimitCost15) {
            if (rmb > 15)
                rmb = 15;
            if (rmb == 4)
                rmb = 3;
        } else if (GameManager.isLimitCost2) {
            if (rmb == 4)
                rmb = 2;
        }

        if (hiden != null) {
            hiden.SetActive(false);
        }
        if (show != null) {
            show.SetActive(true);
        }
        if (priceUnit != null) {
            if (SOLVOMEX.Instance.GetExchangeName() == "Currency") {
                priceUnit.text = "￥" + rmb;
            } else {
                // rmb is passed multiplied by 100, so 15 is sent as 1500.
                priceUnit.text = SOLVOMEX.Instance.GetExchangePrice(rmb * 100) + "" + SOLVOMEX.Instance.GetExchangeName();
            }
            if (!string.IsNullOrEmpty(startStr) || !string.IsNullOrEmpty(endStr)) {
                priceUnit.text = startStr + priceUnit.text + endStr;
            }
        }
    }
}
