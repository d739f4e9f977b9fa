/*
 * Runs the in-game recharge screen. It fills the price labels from a per-mode table and turns a
 * chosen tier into a shared payment request. That request either feeds a confirmation panel or
 * goes straight to the payment SDK. Each Buy method writes payinfo, jewelPay, coinPay and
 * nowPayType and then calls onPay. In the full shop onPay only builds the confirmation text, and
 * OnPayShiBoYun later sends that same state; with autoSelectRecharge set, onPay pays at once, and
 * SelectRecharge, run from OnEnable, rebinds buyBtn to the tier that covers the shortfall.
 * Successful payments grant the role or currency, record the whole-yuan amount and save through
 * MainMenu, while CheckOrder re-checks saved pending orders through callback, and key presses
 * logged in OnGUI are matched against two arrow sequences that start Buy1RMBTEST or Buy2RMBRelive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RechargeUI : MonoBehaviour
{
    /// <summary>
    /// Price override in cents. When it is above zero, onPay in auto mode and OnPayShiBoYun write
    /// it into payinfo.PriceInCurrency before paying, so the grant, the analytics call and AddPay
    /// that follow all see the overridden price.
    /// </summary>
    public static int TestPay = 0;

    //主界面已有的ui显示接口
    public UILabel myJewelNumber, timeLabel;
    public GameObject timeDiscountSprite, privilegeSprite;

    //rechargeui里面新显示出来的界面
    public TweenPosition tweenposition;
    /// <summary>
    /// Labels for the six tier amounts. The first three show diamond counts and the last three show
    /// coin counts, and Awake fills them according to the active price mode.
    /// </summary>
    public UILabel rmb4Jewel, rmb12Jewel, rmb20Jewel, rmb30Jewel, rmb48Jewel, rmb98Jewel;
    /// <summary>
    /// Shown price per tier, paired index by index with rmbArr in SetPriceValue, so it must not
    /// hold more entries than the six in rmbArr.
    /// </summary>
    public UILabel[] priceLabels;
    /// <summary>
    /// Prices in cents for the six tiers, chosen in Awake. The last three repeat the first three,
    /// e.g. {400, 1000, 2800, ...} shows ￥4, ￥10 and ￥28 for both the diamond tiers and the coin
    /// tiers.
    /// </summary>
    private float[] rmbArr;//金额

    /*这一部分数据应该是从商店传进来的*/
    private int jewelPay;//钻石价格
    private int coinPay;//金币价格

    public UILabel showBuyMessageLabel, noteLabel;// 充值界面的说明性文字

    /// <summary>
    /// Set in Start from the scene. Notice, onPay and the panel helpers use mainmenu when it is set
    /// and otherwise uicontrol.
    /// </summary>
    private MainMenu mainmenu;
    private UIControl uicontrol;

    /// <summary>
    /// SelectRecharge rewrites the method name of this button's first click handler, so the button
    /// calls the Buy method for the chosen tier.
    /// </summary>
    public UIButton buyBtn;

    #region 选择充值界面
    /// <summary>
    /// Invoked once after the next successful payment in onPay or OnPayShiBoYun, then set to null.
    /// </summary>
    public Action customBuy;//通过这个委托函数，来实现相应的功能
    #endregion
    /// <summary>
    /// Diamond or coin price of the item the player cannot afford. SelectRecharge checks
    /// payRMBPrice first and uses payCOINPrice only when payRMBPrice is zero or less.
    /// </summary>
    public int payRMBPrice, payCOINPrice;
    /// <summary>
    /// Switches the component between the select-recharge panel (true) and the full shop (false).
    /// When true, Awake leaves the price labels alone, Update skips the balance display and the key
    /// checks, OnEnable runs SelectRecharge, and onPay pays immediately instead of asking for
    /// confirmation.
    /// </summary>
    public bool autoSelectRecharge = false;

    /// <summary>
    /// Role chosen by the last role Buy method; read when a role payment succeeds.
    /// </summary>
    private Role roleinfo;
    /// <summary>
    /// Single request object reused by every Buy method. Each call overwrites the fields it sets,
    /// and StartMenu.payinfoNow is pointed at this same instance before paying.
    /// </summary>
    JalmeVan.Pay.PayInfo payinfo = new JalmeVan.Pay.PayInfo();
    string log = string.Empty;
    /// <summary>
    /// One of "jewel", "coin" or "role". Success handling only tells "role" apart from the rest, so
    /// coin and mixed purchases go through the same updateMoney path as diamonds.
    /// </summary>
    string nowPayType = "jewel";//当前支付类型

    /// <summary>
    /// Chooses the price table and label texts by mode, checking isLimitCost20, then isLimitCost15,
    /// then isLimitCost10, so the first flag that is set wins. It then rebuilds the two key
    /// sequences.
    /// </summary>
    private void Awake()
    {

        //设定钻石价格//能够买到的钻石--
        if (GameManager.isLimitCost20)
        {
            rmbArr = new float[] { 400, 1000, 1800, 400, 1000, 1800 };
            if (rmb4Jewel)
                rmb4Jewel.text = "40";
            if (rmb12Jewel)
                rmb12Jewel.text = "100";
            if (rmb20Jewel)
                rmb20Jewel.text = "200";
            if (rmb30Jewel)
                rmb30Jewel.text = "40000";
            if (rmb48Jewel)
                rmb48Jewel.text = "100000";
            if (rmb98Jewel)
                rmb98Jewel.text = "200000";
        }
        else if (GameManager.isLimitCost15)
        {
            rmbArr = new float[] { 300, 1000, 1800, 300, 1000, 1800 };
            if (rmb4Jewel)
                rmb4Jewel.text = "30";
            if (rmb12Jewel)
                rmb12Jewel.text = "100";
            if (rmb20Jewel)
                rmb20Jewel.text = "200";
            if (rmb30Jewel)
                rmb30Jewel.text = "30000";
            if (rmb48Jewel)
                rmb48Jewel.text = "100000";
            if (rmb98Jewel)
                rmb98Jewel.text = "200000";
            // In the 15 mode the third diamond and coin tiers are hidden, along with the child at
            // recharge/rmb20. Slots 4, 7 and 11 of the ControlUITV button list are cleared and
            // XInit is set to 1, so those slots hold no button.
            if (rmb20Jewel)
            {
                rmb20Jewel.transform.parent.gameObject.SetActive(false);
                rmb98Jewel.transform.parent.gameObject.SetActive(false);
                transform.FindChild("recharge/rmb20").gameObject.SetActive(false);
                ControlUITV cut = GetComponent<ControlUITV>();
                cut.XInit = 1;
                cut.buttons[4] = null;
                cut.buttons[7] = null;
                cut.buttons[11] = null;
            }
        }
        else if (GameManager.isLimitCost10)
        {
            rmbArr = new float[] { 400, 1000, 2800, 400, 1000, 2800 };
            if (rmb4Jewel)
                rmb4Jewel.text = "40";
            if (rmb12Jewel)
                rmb12Jewel.text = "100";
            if (rmb20Jewel)
                rmb20Jewel.text = "300";
            if (rmb30Jewel)
                rmb30Jewel.text = "40000";
            if (rmb48Jewel)
                rmb48Jewel.text = "100000";
            if (rmb98Jewel)
                rmb98Jewel.text = "300000";
            // Same hiding of the third tiers and clearing of button slots as in the 15 mode above.
            if (rmb20Jewel)
            {
                rmb20Jewel.transform.parent.gameObject.SetActive(false);
                rmb98Jewel.transform.parent.gameObject.SetActive(false);
                transform.FindChild("recharge/rmb20").gameObject.SetActive(false);
                ControlUITV cut = GetComponent<ControlUITV>();
                cut.XInit = 1;
                cut.buttons[4] = null;
                cut.buttons[7] = null;
                cut.buttons[11] = null;
            }
        }
        else
        {
            // Default mode. The third tier costs 3000 cents when showFightTouchButtons is set and
            // 2800 otherwise, the same prices Buy28RMB and Buy28RMBCoin send.
            rmbArr = GameManager.showFightTouchButtons ? new float[] { 400, 1000, 3000, 400, 1000, 3000 } : new float[] { 400, 1000, 2800, 400, 1000, 2800 };
            if (rmb4Jewel)
                rmb4Jewel.text = "40";
            if (rmb12Jewel)
                rmb12Jewel.text = "100";
            if (rmb20Jewel)
                rmb20Jewel.text = "300";
            if (rmb30Jewel)
                rmb30Jewel.text = "40000";
            if (rmb48Jewel)
                rmb48Jewel.text = "100000";
            if (rmb98Jewel)
                rmb98Jewel.text = "300000";
        }
        //非十一购买界面填金额
        if (!autoSelectRecharge)
        {
            // SetPriceValue reads rmbArr, so it must run after the mode branch above has assigned
            // it.
            SetPriceValue();
        }

        // Cleared first so that calling Awake again through Init leaves each list at eight entries
        // instead of appending a second copy.
        secrets.Clear();
        secrets2.Clear();
        for (int i = 0; i < 2; i++)
        {
            // Key names come from the KeyCode enum text, e.g. "UpArrow", which is the same form
            // OnGUI stores, so plain string comparison matches. secrets becomes Up, Up, Down,
            // Down, Right, Right, Left, Left.
            secrets.Add(KeyCode.UpArrow + "");
        }
        for (int i = 0; i < 2; i++)
        {
            secrets.Add(KeyCode.DownArrow + "");
        }
        for (int i = 0; i < 2; i++)
        {
            secrets.Add(KeyCode.RightArrow + "");
        }
        for (int i = 0; i < 2; i++)
        {
            secrets.Add(KeyCode.LeftArrow + "");
        }
        for (int i = 0; i < 2; i++)
        {
            // secrets2 shares its first four keys with secrets and differs from index 4 on: Left,
            // Left, Right, Right.
            secrets2.Add(KeyCode.UpArrow + "");
        }
        for (int i = 0; i < 2; i++)
        {
            secrets2.Add(KeyCode.DownArrow + "");
        }
        for (int i = 0; i < 2; i++)
        {
            secrets2.Add(KeyCode.LeftArrow + "");
        }
        for (int i = 0; i < 2; i++)
        {
            secrets2.Add(KeyCode.RightArrow + "");
        }
    }


    /// <summary>
    /// Looks up the scene objects by name and by tag. A missing one leaves its field null, and
    /// later routing falls back to the other one.
    /// </summary>
    void Start()
    {
        if (GameObject.Find("MainMenu") != null)
        {
            mainmenu = GameObject.Find("MainMenu").GetComponent<MainMenu>();
        }
        if (GameObject.FindGameObjectWithTag("UIControl") != null)
        {
            uicontrol = GameObject.FindGameObjectWithTag("UIControl").GetComponent<UIControl>();
        }
        // checkOrderBtn is shown only when StartMenu.IsCheckOrder is set. When it is hidden, slot
        // 1 of the ControlUITV button list is cleared, provided that list is not empty.
        if (StartMenu.IsCheckOrder)
        {
            if (checkOrderBtn)
            {
                checkOrderBtn.SetActive(true);
            }
        }
        else
        {
            if (checkOrderBtn)
            {
                checkOrderBtn.SetActive(false);
                if (transform.GetComponent<ControlUITV>().buttons.Length > 0)
                    transform.GetComponent<ControlUITV>().buttons[1] = null;
            }
        }
    }

    /// <summary>
    /// Re-runs the start-up steps on demand, choosing the prices again and looking up the scene
    /// objects again.
    /// </summary>
    public void Init()
    {
        Awake();
        Start();
    }


    /// <summary>
    /// Only KeyDown events are logged, so each key-down event adds one entry to both logs. Update
    /// then compares the logs in compareinput and compareinput2.
    /// </summary>
    private void OnGUI()
    {
        Event e = Event.current;
        if (e.type == EventType.KeyDown && e.isKey)
        {
            inputlog.Add(e.keyCode + "");
        }
        if (e.type == EventType.KeyDown && e.isKey)
            inputlog2.Add(e.keyCode + "");
    }

    /// <summary>
    /// 设置价格
    /// </summary>
    private void SetPriceValue()
    {
        // When the exchange name is "Currency", prices are shown in yuan as cents divided by 100
        // (400 → ￥4). Otherwise the SDK converts the cent amount and its exchange name is
        // appended.
        if (JalmeVan.SOLVOMEX.Instance.GetExchangeName() == "Currency")
        {
            
            for (int i = 0; i < priceLabels.Length; i++)
            {
                priceLabels[i].text = "￥" + rmbArr[i] / 100;
            }
        }
        else
        {
           
            for (int i = 0; i < priceLabels.Length; i++)
            {
                priceLabels[i].text = JalmeVan.SOLVOMEX.Instance.GetExchangePrice(rmbArr[i]) + JalmeVan.SOLVOMEX.Instance.GetExchangeName();
            }
        }
    }

    /// <summary>
    /// Key sequence that starts Buy1RMBTEST; filled in Awake.
    /// </summary>
    public List<string> secrets = new List<string>();

    /// <summary>
    /// Keys pressed so far. OnGUI appends to it, and compareinput clears it on a mismatch or a full
    /// match.
    /// </summary>
    public List<string> inputlog = new List<string>();

    /// <summary>
    /// Key sequence that starts Buy2RMBRelive; filled in Awake.
    /// </summary>
    public List<string> secrets2 = new List<string>();

    /// <summary>
    /// Second copy of the key log, checked against secrets2 by compareinput2.
    /// </summary>
    public List<string> inputlog2 = new List<string>();

    /// <summary>
    /// Seconds since the last CheckOrder run. Starting at 10 lets the first call through; after
    /// that CheckOrder waits at least 3 seconds between runs.
    /// </summary>
    float checktimecounting = 10;
    void Update()
    {
        checktimecounting += Time.deltaTime;//向后端询问间隔大于3s
        if (!autoSelectRecharge)
        {
            //-----显示拥有的钻石数量
            myJewelNumber.text = Global.savedata.account.rmb + "";

            // Both sequences are checked every frame, and only in the full shop.
            compareinput();
            compareinput2();
        }
    }

    /// <summary>
    /// Prefix match of secrets against inputlog. If the log is shorter, it waits; if any key
    /// differs, the whole log is cleared; once the first eight entries match, it clears the log and
    /// starts the test purchase. Example: Up, Up, Down, Left is cleared at index 3, and the next
    /// press starts a new attempt from index 0.
    /// </summary>
    private void compareinput()
    {


        bool secretbool = true;
        for (int i = 0; i < secrets.Count; i++)
        {
            if (i > inputlog.Count - 1)
            {
                secretbool = false;
                break;
            }
            else
            {
                if (inputlog[i] != secrets[i])
                {

                    // Clearing also drops the wrong key, so that press cannot serve as the first
                    // key of the next attempt.
                    inputlog.Clear();
                    secretbool = false;
                    break;
                }
            }
        }
        if (secretbool == true)
        {
            inputlog.Clear();
            Buy1RMBTEST();
        }
    }
    /// <summary>
    /// Same check against secrets2 and inputlog2, ending in Buy2RMBRelive. Both logs receive every
    /// key, so a sequence meant for one list is cleared from the other at index 4, where the two
    /// diverge.
    /// </summary>
    private void compareinput2()
    {


        bool secretbool = true;
        for (int i = 0; i < secrets2.Count; i++)
        {
            if (i > inputlog2.Count - 1)
            {
                secretbool = false;
                break;
            }
            else
            {
                if (inputlog2[i] != secrets2[i])//判断两个字符串是不是一样的
                {

                    inputlog2.Clear();//输入的字母顺序错误
                    secretbool = false;
                    break;
                }
            }
        }
        if (secretbool == true)
        {
            inputlog2.Clear();
            Buy2RMBRelive();
        }
    }

    /// <summary>
    /// Maps a diamond count to its price in cents for the confirmation text; counts not listed give
    /// 0. Examples: 200 gives 1800 when isLimitCost20 is set and 2000 otherwise; 300 gives 3000
    /// with showFightTouchButtons and 2800 otherwise, the same as the prices Buy28RMB sends.
    /// </summary>
    private float getRmbByJewel(int count)
    {
        switch (count)
        {
            case 30://cost2 cost15
                return 300f;
            case 40:
                return 400f;
            case 100:
                return 1000f;
            case 150:
                return 2000f;
            case 200:
                if (GameManager.isLimitCost20)
                {
                    return 1800f;
                }
                else
                    return 2000f;
            case 300:
                if (GameManager.showFightTouchButtons)
                    return 3000f;
                else
                    return 2800f;
            case 648:
                return 5800f;
            case 1688:
                return 12800f;
        }
        return 0;
    }

    /// <summary>
    /// Maps a role's diamond price to the cent price of buying that role with money, for the role
    /// confirmation text; counts not listed give 0. Example: 280 gives 2800 by default, 3000 with
    /// showFightTouchButtons, 2000 with isLimitCost20 and 1000 with isLimitCost10.
    /// </summary>
    public int GetRmbByRoleJewel(int count)
    {
        switch (count)
        {
            case 50:
                return 500;
            case 150:
                if (GameManager.showFightTouchButtons||GameManager.isLimitCost20)
                    return 1000;
                else if (GameManager.isLimitCost15 || GameManager.isLimitCost10)
                    return 1000;
                else
                    return 1500;
            case 250:
                if (GameManager.showFightTouchButtons ||GameManager.isLimitCost20)
                    return 1500;
                else if (GameManager.isLimitCost10)
                    return 1000;
                else
                    return 2500;
            case 280:
                if (GameManager.showFightTouchButtons)
                    return 3000;
                else if (GameManager.isLimitCost20)
                    return 2000;
                else if (GameManager.isLimitCost15)
                    return 1500;
                else if (GameManager.isLimitCost10)
                    return 1000;
                else
                    return 2800;
            // Reached when BuyMonkey forces jewelPay to 200, giving 2000 cents, which matches its
            // 20-yuan price in that scheme.
            case 200:
                return 2000;

        }
        return 0;

    }
    /// <summary>
    /// Unlike the other two lookups this returns whole yuan, not cents: 300000 coins gives 28 (30
    /// with showFightTouchButtons). The non-Currency callers therefore multiply by 100 before
    /// converting; counts not listed give 0.
    /// </summary>
    private int getRmbByCoin(int coinNumber)
    {
        switch (coinNumber)
        {
            case 30000://cost2 cost15
                return 3;
            case 40000:
                return 4;
            case 100000:
                return 10;
            case 200000:
                return 18;
            case 300000:
                if (GameManager.showFightTouchButtons)
                    return 30;
                else
                    return 28;
            case 648000:
                return 58;
        }
        return 0;
    }

    //支付额度的gsdk回调函数
    #region

    /// <summary>
    /// 调用支付回调函数
    /// </summary>
    public void onPay()
    {

        // Auto mode pays immediately. Closing the select-recharge panel is blocked until the SDK
        // reports back, and the callback allows it again whatever the result.
        if (autoSelectRecharge)
        {
            if (mainmenu != null)
            {
                mainmenu.canCloseSelectRechargePanel = false;
            }
            else if (uicontrol != null)
            {
                uicontrol.canCloseSelectRechargePanel = false;
            }
            if (TestPay > 0)
            {
                payinfo.PriceInCurrency = TestPay;
            }
            StartMenu.payinfoNow = payinfo;
            JalmeVan.SOLVOMEX.Instance.StartPayAsync(payinfo, (payResult) =>
            {
                if (mainmenu != null)
                {
                    mainmenu.canCloseSelectRechargePanel = true;
                }
                else if (uicontrol != null)
                {
                    uicontrol.canCloseSelectRechargePanel = true;
                }
                // On success the pending record for this order id is removed first, and then the
                // purchase is granted. Cancelled and failed results grant nothing and show a
                // different notice when StartMenu.IsCheckOrder is set.
                if (payResult.Status == JalmeVan.Pay.EPayResultStatus.Succeed)
                {
                    Debug.Log("支付成功：" + payResult.OrderIDStr);
                    Global.DeletePayStr(payResult.OrderIDStr);

                    #region TGA日志 塔吉数据

                    if (GameManager.openData)
                        DCVirtualCurrency.paymentSuccess("ID" + payResult.OrderIDStr, "normal", payinfo.PriceInCurrency / 100, "RMB", "only");

                    #endregion

                    // Role purchases unlock and equip roleinfo instead of adding currency;
                    // jewelPay is not granted here.
                    if (nowPayType == "role")
                    {
                        
                        Global.savedata.buyRole(roleinfo.id);
                        Global.savedata.useRole(roleinfo.id);
                        print("buyrole" + Global.savedata.account.role);
                        if (mainmenu != null)
                        {
                            mainmenu.UpdateAchievements();
                        }
                        Debug.Log("购买英雄名" + roleinfo.name);
                        Notice("角色购买成功！");//不需要再获得了

                        mainmenu.shopmanager.UpdateUiInfo();
                        mainmenu.shopmanager.ChangeRoleDetailTvBtn();
                        Global.savedata.ShuffleRandomRewardIdToAccountListID();
                    }
                    else
                    {
                        // updateMoney takes coins first, then diamonds, so a mixed pack adds both,
                        // e.g. 150000 coins and 150 diamonds.
                        Global.savedata.updateMoney(coinPay, jewelPay);
                        Notice("充值成功！");
                    }
                    AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.propblood), transform.position);
                    // Runs after the grant above, so it sees the updated balance.
                    if (customBuy != null)
                    {
                        customBuy();
                        customBuy = null;//只能用一次，就清空这个充值信息
                    }
                    //增加key值
                    Global.savedata.AddPay((int)payinfo.PriceInCurrency / 100);
                    // AddPay receives whole yuan: the cast applies to PriceInCurrency before the
                    // integer division, so 2800 gives 28 and the 10-cent test payment gives 0.
                    // noticeunlocksave is set when account.pay then equals this payment's yuan
                    // amount, except on internal-network platforms and the one platform named in
                    // this check.
                    if (!JalmeVan.SOLVOMEX.Instance.IsInternalNetworkPlatform() && JalmeVan.SOLVOMEX.Instance.SOLVOMEXPlatformName != "cyberTV")
                    {
                        if (Global.savedata.account.pay == (int)payinfo.PriceInCurrency / 100)
                            MainMenu.GetInstance().noticeunlocksave = true;
                    }
                    // Refreshes and saves through the MainMenu singleton so the grant is written
                    // to the save.
                    if (MainMenu.GetInstance().transform != null)
                    {
                        MainMenu.GetInstance().RefreshSave(false);
                        MainMenu.GetInstance().SaveGame();

                    }

                }
                else if (payResult.Status == JalmeVan.Pay.EPayResultStatus.Cancelled)
                {
                    if (StartMenu.IsCheckOrder)
                    {
                        Notice("支付取消，若已付款请在商店点击'补单'！");
                    }
                    else
                    {
                        Notice("支付取消！");
                    }
                }
                else
                {

                    if (StartMenu.IsCheckOrder)
                    {
                        Notice("支付失败，若已付款请在商店点击'补单'！");
                    }
                    else
                    {
                        Notice("支付失败");
                    }
                    Debug.Log(string.Format("支付失败 {0} {1} {2}", payResult.Status, payResult.InfoStr, payResult.InternalErrorStr));
                }
            });

        }
        else
        {
            // Full-shop mode only builds the confirmation text and opens the confirm panel.
            // OnPayShiBoYun sends the payment itself, using the payinfo, amounts and type this Buy
            // call left behind.
            if (JalmeVan.SOLVOMEX.Instance.GetExchangeName() == "Currency")
            {
                if (nowPayType == "role")
                {
                    showBuyMessageLabel.gameObject.SetActive(false);
                    // Integer division of the cents from GetRmbByRoleJewel: 1500 shows 15, and a
                    // role price not listed there shows 0.
                    showBuyMessageLabel.text = "确认使用￥" + GetRmbByRoleJewel(jewelPay) / 100 + " 兑换当前选择角色";
                    showBuyMessageLabel.gameObject.SetActive(true);
                }
                else
                {
                    showBuyMessageLabel.gameObject.SetActive(false);
                    if (jewelPay > 0)
                    {
                        if (coinPay > 0)
                        {
                            // getRmbByJewel returns a float, so 2800 / 100 shows 28.
                            showBuyMessageLabel.text = ("确认使用￥" + getRmbByJewel(jewelPay) / 100 + " 兑换" + jewelPay + "个钻石加" + coinPay + "个金币？");
                        }
                        else
                        {
                            showBuyMessageLabel.text = ("确认使用￥" + getRmbByJewel(jewelPay) / 100 + " 兑换" + jewelPay + "个钻石?");
                        }
                    }
                    else
                    {
                        // getRmbByCoin already returns yuan, so nothing is divided here.
                        showBuyMessageLabel.text = ("确认使用￥" + getRmbByCoin(coinPay) + " 兑换" + coinPay + "个金币?");
                    }
                    showBuyMessageLabel.gameObject.SetActive(true);
                }
            }
            else
            {
                showBuyMessageLabel.gameObject.SetActive(false);
                if (nowPayType == "role")
                {
                    showBuyMessageLabel.text = (("确认使用" + JalmeVan.SOLVOMEX.Instance.GetExchangePrice(GetRmbByRoleJewel(jewelPay)) + JalmeVan.SOLVOMEX.Instance.GetExchangeName() + "兑换当前选择角色"));
                }
                else if (jewelPay > 0)
                {
                    if (coinPay > 0)
                    {
                        showBuyMessageLabel.text = (("确认使用" + JalmeVan.SOLVOMEX.Instance.GetExchangePrice(getRmbByJewel(jewelPay)) + JalmeVan.SOLVOMEX.Instance.GetExchangeName() + "兑换" + jewelPay + "个钻石加" + coinPay + "个金币？"));
                    }
                    else
                    {
                        showBuyMessageLabel.text = (("确认使用" + JalmeVan.SOLVOMEX.Instance.GetExchangePrice(getRmbByJewel(jewelPay)) + JalmeVan.SOLVOMEX.Instance.GetExchangeName() + "兑换" + jewelPay + "个钻石?"));
                    }
                }
                else
                {
                    // The yuan from getRmbByCoin are multiplied back to cents because every other
                    // call to GetExchangePrice in this class is given a cent amount.
                    showBuyMessageLabel.text = (("确认使用" + JalmeVan.SOLVOMEX.Instance.GetExchangePrice(getRmbByCoin(coinPay) * 100) + JalmeVan.SOLVOMEX.Instance.GetExchangeName() + "兑换" + coinPay + "个金币?"));
                }
            }
            showBuyMessageLabel.gameObject.SetActive(true);
            if (mainmenu != null)
            {
                mainmenu.OpenEnterRechargePanel();
            }
            else if (uicontrol != null)
            {
                uicontrol.OpenEnterRechargePanel();
            }
        }
    }
    #endregion

    /// <summary>
    /// Shown or hidden in Start according to StartMenu.IsCheckOrder.
    /// </summary>
    public GameObject checkOrderBtn;
    /// <summary>
    /// callback looks this MainMenu up by name on first use; it is kept separately from mainmenu.
    /// </summary>
    private MainMenu main;
    /*补单*/
    public void CheckOrder()
    {
        // Throttled: returns unless at least 3 seconds have passed since the last run. The timer
        // restarts only when a run gets past this check.
        if (checktimecounting < 3) return;
        Debug.Log("点击补单按钮" + Global.savedata.paystrList.Count);
        // Walks the saved pending orders from the last one. An order is checked only if its
        // hasSendMessage is false, its count is below 3 and its order id is not empty.
        for (int i = Global.savedata.paystrList.Count - 1; i >= 0; i--)
        {
            if (!Global.savedata.paystrList[i].hasSendMessage)
            {
                if (Global.savedata.paystrList[i].count < 3)
                {
                    if (!string.IsNullOrEmpty(Global.savedata.paystrList[i].orderid))
                    {
                        // The status is set to true before the async check starts, and callback
                        // sets it back to false.
                        Global.UpdatePayStatus(Global.savedata.paystrList[i].orderid, true);
                        Debug.Log("开始验证订单" + Global.savedata.paystrList[i].orderid);
                        JalmeVan.SOLVOMEX.Instance.StartCheckOrderAsync(Global.savedata.paystrList[i].orderid, callback);
                    }

                }
            }

        }
        checktimecounting = 0;
    }

    /// <summary>
    /// 回掉函数
    /// </summary>
    /// <param name="result">Result.</param>
    private void callback(JalmeVan.Pay.CheckOrder.CheckOrderResultInfo result)
    {
        // Handles one order check. The status set in CheckOrder is reset whatever the result.
        Debug.Log("收到回调" + result.Status + "订单号" + result.Order);
        Global.UpdatePayStatus(result.Order, false);
        if (result.Status == JalmeVan.Pay.CheckOrder.ECheckOrderResultStatus.Paid)
        {
            Debug.Log("验证成功，发货: " + result.Order);

            // The prop id must be read from the pending list before DeletePayStr removes the
            // entry.
            string propid = string.Empty;
            foreach (paystrInfo a in Global.savedata.paystrList)
            {
                if (a.orderid == result.Order)
                {
                    propid = a.propid;
                    break;
                }
            }
            string itemtext = GameManager.GetItemByProID(propid);

            Global.DeletePayStr(result.Order);
            if (main == null)
            {
                main = GameObject.Find("MainMenu").GetComponent<MainMenu>();
            }
            // Price in cents looked up from the prop id and turned into whole yuan for AddPay:
            // 2800 gives 28.
            float pricetemp = GameManager.GetPriceByPropID(propid);
            Debug.Log(pricetemp);
            Global.savedata.AddPay((int)(pricetemp / 100f));
            if (!JalmeVan.SOLVOMEX.Instance.IsInternalNetworkPlatform() && JalmeVan.SOLVOMEX.Instance.SOLVOMEXPlatformName != "cyberTV")
            {
                if (Global.savedata.account.pay == (int)(pricetemp / 100f))
                    MainMenu.GetInstance().noticeunlocksave = true;
            }
            if (MainMenu.GetInstance().transform != null)
            {
                MainMenu.GetInstance().RefreshSave(false);
                MainMenu.GetInstance().SaveGame();

            }
            // The success message appends the item text looked up for the recovered prop id.
            main.NoticePay("补单成功" + itemtext);
        }
        else
        {
            // A result other than Paid grants nothing and records a value of 1 against the order
            // through UpdatePayStr.
            Global.UpdatePayStr(result.Order, 1);
            Debug.Log(string.Format("验证失败 {0} {1}", result.Status, (int)result.Status));
        }
    }

    #region 支付宝微信面额
    /// <summary>
    /// Pays 200 cents for prop "0008" directly, without onPay or the confirm panel. On success it
    /// only shows a notice and records 2 yuan with AddPay; it adds no currency and does not save
    /// here.
    /// </summary>
    public void Buy2RMBRelive()
    {
        payinfo.PropID = "0008";
        payinfo.PriceInCurrency = 200;//价格以分为单位
        payinfo.PropName = "满血满状态复活（赠送一次全屏技能）";
        payinfo.UserID = ServerUrl.accountID;
        payinfo.ServerID = "1";
        payinfo.UserAccount = ServerUrl.accountID;
        payinfo.PropDesc = "满血满状态复活（赠送一次全屏技能）";

        StartMenu.payinfoNow = payinfo;
        JalmeVan.SOLVOMEX.Instance.StartPayAsync(payinfo, (payResult) =>
        {
            if (payResult.Status == JalmeVan.Pay.EPayResultStatus.Succeed)
            {
                Debug.Log("支付成功：" + payResult.OrderIDStr);
                Global.DeletePayStr(payResult.OrderIDStr);
                Notice("支付成功！");
                //--增加key值
                Global.savedata.AddPay((int)payinfo.PriceInCurrency / 100);
                if (!JalmeVan.SOLVOMEX.Instance.IsInternalNetworkPlatform() && JalmeVan.SOLVOMEX.Instance.SOLVOMEXPlatformName != "cyberTV")
                {
                    if (Global.savedata.account.pay == (int)payinfo.PriceInCurrency / 100)
                        MainMenu.GetInstance().noticeunlocksave = true;
                }
            }
            else if (payResult.Status == JalmeVan.Pay.EPayResultStatus.Cancelled)
            {
                if (StartMenu.IsCheckOrder)
                {
                    Notice("支付取消，若已付款请在商店点击'补单'！");
                }
                else
                {
                    Notice("支付取消！");
                }
            }
            else
            {
                if (StartMenu.IsCheckOrder)
                {
                    Notice("支付失败，若已付款请在商店点击'补单'！");
                }
                else
                {
                    Notice("支付失败！");
                }
            }
        }
        );
    }
    #endregion

    #region 购买方式
    /// <summary>
    /// Test tier of 10 cents for 10 diamonds, started by the first key sequence. It goes through
    /// onPay like the real tiers, so in the full shop it still needs confirmation.
    /// </summary>
    public void Buy1RMBTEST()//测试
    {
        payinfo.PropID = "0100";
        payinfo.PriceInCurrency = 10;//价格以分为单位
        payinfo.PropName = "10个钻石(1毛)";
        payinfo.UserID = ServerUrl.accountID;
        payinfo.ServerID = "1";
        payinfo.UserAccount = ServerUrl.accountID;
        payinfo.PropDesc = "获得10个钻石";

        jewelPay = 10;
        coinPay = 0;
        nowPayType = "jewel";


        onPay();
    }
    public void Buy1RMB()
    {
        // Prop ids come in two numbering schemes selected by showFightTouchButtons, so each tier's
        // id shifts between them, e.g. this tier is "0000" or "0001".
        payinfo.PropID = GameManager.showFightTouchButtons ? "0000" : "0001";
        payinfo.PriceInCurrency = 400;//价格以分为单位
        payinfo.PropName = "40个钻石(4元)";
        payinfo.UserID = ServerUrl.accountID;
        payinfo.ServerID = "1";
        payinfo.UserAccount = ServerUrl.accountID;
        payinfo.PropDesc = "获得40个钻石";

        jewelPay = 40;
        // isLimitCost15 turns this tier into 30 diamonds for 300 cents, matching getRmbByJewel(30)
        // and the label set in Awake.
        if (GameManager.isLimitCost15)
        {
            payinfo.PriceInCurrency = 300;//cost2 cost15：3块购买30钻
            payinfo.PropName = "30个钻石(3元)";
            payinfo.PropDesc = "获得30个钻石";

            jewelPay = 30;
        }
        coinPay = 0;
        nowPayType = "jewel";


        onPay();
    }
    public void Buy10RMB()
    {
        payinfo.PropID = GameManager.showFightTouchButtons ? "0001" : "0002";
        payinfo.PriceInCurrency = 1000;//价格以分为单位
        payinfo.PropName = "100个钻石(10元)";
        payinfo.UserID = ServerUrl.accountID;
        payinfo.ServerID = "1";
        payinfo.UserAccount = ServerUrl.accountID;
        payinfo.PropDesc = "获得100个钻石";

        jewelPay = 100;
        coinPay = 0;
        nowPayType = "jewel";


        onPay();
    }
    public void Buy28RMB()
    {
        payinfo.PropID = GameManager.showFightTouchButtons ? "0002" : "0003";
        // The price resolves in order: 3000 or 2800 by showFightTouchButtons, then 1800 if
        // isLimitCost20 is set, else 2000 if isLimitCost2 is set. Those two modes also cut the
        // diamonds to 200, and getRmbByJewel(200) gives the same 1800 or 2000 for the confirmation
        // text.
        payinfo.PriceInCurrency = GameManager.showFightTouchButtons ? 3000 : 2800;//价格以分为单位
        if (GameManager.isLimitCost20)
        {
            payinfo.PriceInCurrency = 1800;
        }
        else if (GameManager.isLimitCost2)
        {
            payinfo.PriceInCurrency = 2000;
        }
        payinfo.PropName = GameManager.showFightTouchButtons ? "300个钻石(30元)" : "300个钻石(28元)";
        if (GameManager.isLimitCost20)
        {
            payinfo.PropName = "200个钻石(18元)";
        }
        else if (GameManager.isLimitCost2)
        {
            payinfo.PropName = "200个钻石(20元)";
        }
        payinfo.UserID = ServerUrl.accountID;
        payinfo.ServerID = "1";
        payinfo.UserAccount = ServerUrl.accountID;
        // PropDesc and jewelPay default to 300 and drop to 200 under the same two flags that
        // change the price above.
        payinfo.PropDesc = "获得300个钻石";
        if (GameManager.isLimitCost20 || GameManager.isLimitCost2)
        {
            payinfo.PropDesc = "获得200个钻石";
        }

        jewelPay = 300;
        if (GameManager.isLimitCost20 || GameManager.isLimitCost2)
        {
            jewelPay = 200;
        }
        coinPay = 0;
        nowPayType = "jewel";


        onPay();
    }
    public void Buy58RMB()
    {
        // This tier has one prop id and one price in every mode.
        payinfo.PropID = "0004";
        payinfo.PriceInCurrency = 5800;//价格以分为单位
        payinfo.PropName = "648个钻石(58元)";
        payinfo.UserID = ServerUrl.accountID;
        payinfo.ServerID = "1";
        payinfo.UserAccount = ServerUrl.accountID;
        payinfo.PropDesc = "获得648个钻石";

        jewelPay = 648;
        coinPay = 0;
        nowPayType = "jewel";


        onPay();
    }
    public void Buy128RMB()
    {
        payinfo.PropID = "0005";
        payinfo.PriceInCurrency = 12800;//价格以分为单位
        payinfo.PropName = "1688个钻石(128元)";
        payinfo.UserID = ServerUrl.accountID;
        payinfo.ServerID = "1";
        payinfo.UserAccount = ServerUrl.accountID;
        payinfo.PropDesc = "获得1688个钻石";

        jewelPay = 1688;
        coinPay = 0;
        nowPayType = "jewel";


        onPay();
    }
    #endregion

    #region 用rmb充值金币
    public void Buy1RMBCoin()
    {
        payinfo.PropID = GameManager.showFightTouchButtons ? "0003" : "0006";
        payinfo.PriceInCurrency = 400;//价格以分为单位
        payinfo.PropName = "40000个金币(4元)";
        payinfo.UserID = ServerUrl.accountID;
        payinfo.ServerID = "1";
        payinfo.UserAccount = ServerUrl.accountID;
        payinfo.PropDesc = "获得40000个金币";

        // jewelPay is zeroed so that onPay's text takes the coin branch and updateMoney adds no
        // diamonds.
        jewelPay = 0;
        coinPay = 40000;
        nowPayType = "coin";
        // Under isLimitCost15 this tier becomes 30000 coins for 300 cents, as its label in Awake
        // shows.
        if (GameManager.isLimitCost15)
        {
            payinfo.PriceInCurrency = 300;//价格以分为单位
            payinfo.PropName = "30000个金币(3元)";
            payinfo.PropDesc = "获得30000个金币";

            coinPay = 30000;
        }

        onPay();
    }
    public void Buy10RMBCoin()
    {
        payinfo.PropID = GameManager.showFightTouchButtons ? "0004" : "0007";
        payinfo.PriceInCurrency = 1000;//价格以分为单位
        payinfo.PropName = "100000个金币(10元)";
        payinfo.UserID = ServerUrl.accountID;
        payinfo.ServerID = "1";
        payinfo.UserAccount = ServerUrl.accountID;
        payinfo.PropDesc = "获得100000个金币";

        jewelPay = 0;
        coinPay = 100000;
        nowPayType = "coin";


        onPay();
    }
    public void Buy28RMBCoin()
    {
        payinfo.PropID = GameManager.showFightTouchButtons ? "0005" : "0008";
        // Under isLimitCost20 this tier becomes 200000 coins for 1800 cents, and
        // getRmbByCoin(200000) gives 18 to match.
        payinfo.PriceInCurrency = GameManager.showFightTouchButtons ? 3000 : 2800;//价格以分为单位
        if (GameManager.isLimitCost20)
        {
            payinfo.PriceInCurrency = 1800;
        }
        payinfo.PropName = GameManager.showFightTouchButtons ? "300000个金币(30元)" : "300000个金币(28元)";
        if (GameManager.isLimitCost20)
        {
            payinfo.PropName = "200000个金币(18元)";
        }
        payinfo.UserID = ServerUrl.accountID;
        payinfo.ServerID = "1";
        payinfo.UserAccount = ServerUrl.accountID;
        payinfo.PropDesc = "获得300000个金币";
        if (GameManager.isLimitCost20)
        {
            payinfo.PropDesc = "获得200000个金币";
        }

        jewelPay = 0;
        coinPay = 300000;
        if (GameManager.isLimitCost20)
        {
            coinPay = 200000;
        }
        nowPayType = "coin";


        onPay();
    }
    public void Buy58RMBCoin()
    {
        payinfo.PropID = "0009";
        payinfo.PriceInCurrency = 5800;//价格以分为单位
        payinfo.PropName = "648000个金币(58元)";
        payinfo.UserID = ServerUrl.accountID;
        payinfo.ServerID = "1";
        payinfo.UserAccount = ServerUrl.accountID;
        payinfo.PropDesc = "获得648000个金币";

        jewelPay = 0;
        coinPay = 648000;
        nowPayType = "coin";


        onPay();
    }
    #endregion

    /// <summary>
    /// Mixed pack: nowPayType stays "jewel" and both amounts are set, so onPay's text lists
    /// diamonds and coins and success adds both. getRmbByJewel(150) gives 2000, matching the price.
    /// </summary>
    public void Buy20RMBGetJewelsAndCoins()
    {
        payinfo.PropID = GameManager.showFightTouchButtons ? "0010" : "0014";
        payinfo.PriceInCurrency = 2000;//价格以分为单位
        payinfo.PropName = "150个钻石加150000个金币(20元)";
        payinfo.UserID = ServerUrl.accountID;
        payinfo.ServerID = "1";
        payinfo.UserAccount = ServerUrl.accountID;
        payinfo.PropDesc = "获得150个钻石加150000个金币";

        jewelPay = 150;
        coinPay = 150000;
        nowPayType = "jewel";


        onPay();
    }

    #region 购买角色
    /// <summary>
    /// Under isLimitCost2 the role is bought with diamonds through JewelBuyRole and no payment is
    /// made. Otherwise a money payment is prepared, with jewelPay holding the role's diamond price
    /// for the confirmation lookup.
    /// </summary>
    public void BuySheep(Role rlo)
    {
        if (GameManager.isLimitCost2)
        {
            JewelBuyRole(rlo);
            return;
        }
        payinfo.PropID = GameManager.showFightTouchButtons ? "0006" : "0010";
        payinfo.PriceInCurrency = 500;
        payinfo.PropName = "获得角色：萌羊羊(5元)";
        payinfo.UserID = ServerUrl.accountID;
        payinfo.ServerID = "1";
        payinfo.UserAccount = ServerUrl.accountID;
        payinfo.PropDesc = "获得角色：萌羊羊";

        jewelPay = rlo.rPrice;
        coinPay = 0;
        nowPayType = "role";
        roleinfo = rlo;

        onPay();
    }
    public void BuyPanda(Role rlo)
    {
        if (GameManager.isLimitCost2)
        {
            JewelBuyRole(rlo);
            return;
        }
        payinfo.PropID = GameManager.showFightTouchButtons ? "0007" : "0011";
        // Resolves to 1000 in each of the 20, 15 and 10 limit modes, and otherwise to 1000 or 1500
        // by showFightTouchButtons.
        payinfo.PriceInCurrency = GameManager.showFightTouchButtons ? 1000 : 1500;
        if (GameManager.isLimitCost20 || GameManager.isLimitCost15)
        {
            payinfo.PriceInCurrency = 1000;
        }
        else if (GameManager.isLimitCost10)
        {
            payinfo.PriceInCurrency = 1000;
        }
        payinfo.PropName = GameManager.showFightTouchButtons ? "获得角色：钢铁熊猫(10元)" : "获得角色：钢铁熊猫(15元)";
        if (GameManager.isLimitCost20 || GameManager.isLimitCost15 || GameManager.isLimitCost10)
        {
            payinfo.PropName = "获得角色：钢铁熊猫(10元)";
        }
        payinfo.UserID = ServerUrl.accountID;
        payinfo.ServerID = "1";
        payinfo.UserAccount = ServerUrl.accountID;
        payinfo.PropDesc = "获得角色：钢铁熊猫";

        jewelPay = rlo.rPrice;
        coinPay = 0;
        nowPayType = "role";
        roleinfo = rlo;

        onPay();
    }
    public void BuyMonkey(Role rlo)
    {
        if (GameManager.isLimitCost2)
        {
            JewelBuyRole(rlo);
            return;
        }
        payinfo.PropID = GameManager.showFightTouchButtons ? "0008" : "0012";
        payinfo.PriceInCurrency = GameManager.showFightTouchButtons ? 2000 : 2500;
        if (GameManager.isLimitCost20 || GameManager.isLimitCost15)
        {
            payinfo.PriceInCurrency = 1500;
        }
        else if (GameManager.isLimitCost10)
        {
            payinfo.PriceInCurrency = 1000;
        }
        payinfo.PropName = GameManager.showFightTouchButtons ? "获得角色：齐天猴王(20元)" : "获得角色：齐天猴王(25元)";
        if (GameManager.isLimitCost20 || GameManager.isLimitCost15)
        {
            payinfo.PropName = "获得角色：齐天猴王(15元)";
        }
        else if (GameManager.isLimitCost10)
        {
            payinfo.PropName = "获得角色：齐天猴王(10元)";
        }
        payinfo.UserID = ServerUrl.accountID;
        payinfo.ServerID = "1";
        payinfo.UserAccount = ServerUrl.accountID;
        payinfo.PropDesc = "获得角色：齐天猴王";

        jewelPay = rlo.rPrice;
        // With showFightTouchButtons, jewelPay is forced to 200 so that GetRmbByRoleJewel gives
        // 2000 cents, which matches this scheme's 20-yuan price.
        if (GameManager.showFightTouchButtons)
        {
            jewelPay = 200;
        }
        coinPay = 0;
        nowPayType = "role";
        roleinfo = rlo;

        onPay();
    }
    public void BuyBull(Role rlo)
    {
        if (GameManager.isLimitCost2)
        {
            JewelBuyRole(rlo);
            return;
        }
        payinfo.PropID = GameManager.showFightTouchButtons ? "0009" : "0013";
        // Price ladder: 3000 or 2800 by scheme, then 2000, 1500 or 1000 for the 20, 15 and 10
        // limit modes, with the first flag that is set winning. GetRmbByRoleJewel(280) returns the
        // same values when rPrice is 280.
        payinfo.PriceInCurrency = GameManager.showFightTouchButtons ? 3000 : 2800;
        if (GameManager.isLimitCost20)
        {
            payinfo.PriceInCurrency = 2000;
        }
        else if (GameManager.isLimitCost15)
        {
            payinfo.PriceInCurrency = 1500;
        }
        else if (GameManager.isLimitCost10)
        {
            payinfo.PriceInCurrency = 1000;
        }
        payinfo.PropName = GameManager.showFightTouchButtons ? "获得角色：黄金神牛(30元)" : "获得角色：黄金神牛(28元)";
        if (GameManager.isLimitCost20)
        {
            payinfo.PropName = "获得角色：黄金神牛(20元)";
        }
        else if (GameManager.isLimitCost15)
        {
            payinfo.PropName = "获得角色：黄金神牛(15元)";
        }
        else if (GameManager.isLimitCost10)
        {
            payinfo.PropName = "获得角色：黄金神牛(10元)";
        }
        payinfo.UserID = ServerUrl.accountID;
        payinfo.ServerID = "1";
        payinfo.UserAccount = ServerUrl.accountID;
        payinfo.PropDesc = "获得角色：黄金神牛";

        jewelPay = rlo.rPrice;
        coinPay = 0;
        nowPayType = "role";
        roleinfo = rlo;

        onPay();
    }
    /// <summary>
    /// Spends diamonds directly when the balance covers rPrice; updateMoney(0, -rPrice) changes
    /// diamonds only, and the role is then unlocked and equipped. Otherwise it opens the
    /// select-recharge panel with rPrice as the diamond amount and a callback that closes that
    /// panel. Example: a balance of 300 covers a price of 250, while a balance of 200 opens the
    /// recharge panel.
    /// </summary>
    private void JewelBuyRole(Role rlo)
    {
        if (Global.savedata.account.rmb >= rlo.rPrice)
        {
            Global.savedata.updateMoney(0, -rlo.rPrice);
            Global.savedata.buyRole(rlo.id);
            Global.savedata.useRole(rlo.id);
            Debug.Log("购买英雄名" + rlo.name);
            if (mainmenu != null)
            {
                mainmenu.UpdateAchievements();
            }
            Notice("角色购买成功！");//不需要再获得了

            mainmenu.shopmanager.UpdateUiInfo();
            mainmenu.shopmanager.ChangeRoleDetailTvBtn();
            Global.savedata.ShuffleRandomRewardIdToAccountListID();
        }
        else
        {
            mainmenu.OpenSelectRechargePanel(rlo.rPrice, 0, string.Empty, () =>
            {
                mainmenu.CloseSelectRechargePanel();
            });
        }
    }
    #endregion

    /// <summary>
    /// 提示信息
    /// </summary>
    /// <param name="n">N.</param>
    public void Notice(string n)
    {
        // Routes the message to mainmenu if it is set, else to uicontrol; with neither set the
        // message is not shown.
        if (mainmenu != null)
        {
            mainmenu.Notice(n);
        }
        else if (uicontrol != null)
        {
            uicontrol.Notice(n);
        }

    }

    /// <summary>
    /// 关闭当前Recharge界面
    /// </summary>
    public void CloseRechargePanel()
    {
        // Only mainmenu is used here, so with just uicontrol set nothing closes.
        if (mainmenu != null)
        {
            mainmenu.CloseRechargePanel();
        }


    }
    /// <summary>
    /// 在Recharge界面基础上添加EnterRecharge界面，点击EnterRecharge界面会消失
    /// </summary>
    public void CloseEnterRechargePanel()
    {
        if (mainmenu != null)
        {
            mainmenu.CloseEnterRechargePanel();
        }
        else if (uicontrol != null)
        {
            uicontrol.CloseEnterRechargePanel();
        }
    }


    /// <summary>
    /// 使用支付宝购买
    /// </summary>
    public void OnPayShiBoYun()
    {
        // Sends the payinfo prepared by the last Buy call. Success handling mirrors the auto-mode
        // branch of onPay.
        StartMenu.payinfoNow = payinfo;
        // payinfoNow already points at this object, so the TestPay override is also visible
        // through it.
        if (TestPay > 0)
        {
            payinfo.PriceInCurrency = TestPay;
        }
        JalmeVan.SOLVOMEX.Instance.StartPayAsync(payinfo, (payResult) =>
        {
            // The confirm panel is closed first, whatever the result.
            CloseEnterRechargePanel();
            if (payResult.Status == JalmeVan.Pay.EPayResultStatus.Succeed)
            {
                Debug.Log("支付成功：" + payResult.OrderIDStr);
                Global.DeletePayStr(payResult.OrderIDStr);

                #region TGA日志 塔吉数据

                if (GameManager.openData)
                    DCVirtualCurrency.paymentSuccess("ID" + payResult.OrderIDStr, "normal", payinfo.PriceInCurrency / 100, "RMB", "only");

                #endregion

                if (nowPayType == "role")
                {
                    Global.savedata.buyRole(roleinfo.id);
                    Global.savedata.useRole(roleinfo.id);
                    Debug.Log("购买英雄名" + roleinfo.name);
                    if (mainmenu != null)
                    {
                        mainmenu.UpdateAchievements();
                    }
                    mainmenu.shopmanager.UpdateUiInfo();
                    mainmenu.shopmanager.ChangeRoleDetailTvBtn();
                    Global.savedata.ShuffleRandomRewardIdToAccountListID();
                    Notice("角色购买成功！");//不需要再获得了
                }
                else
                {
                    Global.savedata.updateMoney(coinPay, jewelPay);
                    Notice("充值成功！");
                }
                AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.propblood), transform.position);
                if (customBuy != null)
                {
                    customBuy();
                    customBuy = null;//只能用一次，就清空这个充值信息
                }
                //--增加key值
                Global.savedata.AddPay((int)payinfo.PriceInCurrency / 100);
                // Same whole-yuan AddPay and the same check against account.pay as in onPay.
                if (!JalmeVan.SOLVOMEX.Instance.IsInternalNetworkPlatform() && JalmeVan.SOLVOMEX.Instance.SOLVOMEXPlatformName != "cyberTV")
                {
                    if (Global.savedata.account.pay == (int)payinfo.PriceInCurrency / 100)
                        MainMenu.GetInstance().noticeunlocksave = true;
                }
                if (MainMenu.GetInstance().transform != null)
                {
                    MainMenu.GetInstance().RefreshSave(false);
                    MainMenu.GetInstance().SaveGame();

                }

            }
            else if (payResult.Status == JalmeVan.Pay.EPayResultStatus.Cancelled)
            {
                if (StartMenu.IsCheckOrder)
                {
                    Notice("支付取消，若已付款请在商店点击'补单'！");
                }
                else
                {
                    Notice("支付取消！");
                }

            }
            else
            {
                if (StartMenu.IsCheckOrder)
                {
                    Notice("支付失败，若已付款请在商店点击'补单'！");
                }
                else
                {
                    Notice("支付失败！");
                }
                Debug.Log(string.Format("支付失败 {0} {1} {2}", payResult.Status, payResult.InfoStr, payResult.InternalErrorStr));
            }
        }
    );
    }

    #region 用于选择充值的行为
    /// <summary>
    /// 根据缺少的钻石或金币数量选择充值档位
    /// </summary>
    public void SelectRecharge()
    {
        // Hidden while the text is rebuilt and shown again at the end, even when neither price is
        // positive and the text stays as before.
        showBuyMessageLabel.gameObject.SetActive(false);
        if (payRMBPrice > 0)
        {
            // Shortfall in diamonds; a shortfall of zero or less falls into the smallest tier.
            int rmbneeded = payRMBPrice - Global.savedata.account.rmb;
            // isLimitCost2 always offers the 200-diamond Buy28RMB tier, which costs 2000 cents in
            // that mode.
            if (GameManager.isLimitCost2)
            {
                // Pressing buyBtn then calls the named Buy method, which sets payinfo and the
                // amounts again itself; the amounts set here only feed the label text.
                buyBtn.onClick[0].methodName = "Buy28RMB";
                jewelPay = 200;
                coinPay = 0;
            }
            else if (GameManager.isLimitCost15)
            {
                // Example for isLimitCost15: a shortfall of 25 picks Buy1RMB (30 diamonds), and a
                // shortfall of 60 picks Buy10RMB (100 diamonds), the largest tier in this mode.
                if (rmbneeded <= 30)//买完成之后在商店钻石充足
                {
                    buyBtn.onClick[0].methodName = "Buy1RMB";
                    coinPay = 0;
                    jewelPay = 30;
                }
                else
                {
                    buyBtn.onClick[0].methodName = "Buy10RMB";
                    jewelPay = 100;
                    coinPay = 0;
                }
            }
            else if (GameManager.isLimitCost20)
            {
                if (rmbneeded <= 40)//买完成之后在商店钻石充足
                {
                    buyBtn.onClick[0].methodName = "Buy1RMB";
                    coinPay = 0;
                    jewelPay = 40;
                }
                else if (rmbneeded > 40 && rmbneeded <= 100)
                {
                    buyBtn.onClick[0].methodName = "Buy10RMB";
                    jewelPay = 100;
                    coinPay = 0;
                }
                else
                {
                    buyBtn.onClick[0].methodName = "Buy28RMB";
                    jewelPay = 200;
                    coinPay = 0;
                }
            }
            else
            {
                // The default ladder picks the smallest tier that covers the shortfall. E.g. a
                // price of 350 with a balance of 100 leaves 250, which selects Buy28RMB for 300
                // diamonds; anything above 1688 still gets the largest tier.
                if (rmbneeded <= 40)//买完成之后在商店钻石充足
                {
                    buyBtn.onClick[0].methodName = "Buy1RMB";
                    coinPay = 0;
                    jewelPay = 40;
                }
                else if (rmbneeded > 40 && rmbneeded <= 100)
                {
                    buyBtn.onClick[0].methodName = "Buy10RMB";
                    jewelPay = 100;
                    coinPay = 0;
                }
                else if (rmbneeded > 100 && rmbneeded <= 300)
                {
                    buyBtn.onClick[0].methodName = "Buy28RMB";
                    jewelPay = 300;
                    coinPay = 0;
                }
                else if (rmbneeded > 300 && rmbneeded <= 648)
                {
                    buyBtn.onClick[0].methodName = "Buy58RMB";
                    jewelPay = 648;
                    coinPay = 0;
                }
                else if (rmbneeded > 648 && rmbneeded <= 1688)
                {
                    buyBtn.onClick[0].methodName = "Buy128RMB";
                    jewelPay = 1688;
                    coinPay = 0;
                }
                else//避开上架版的方式
                {
                    buyBtn.onClick[0].methodName = "Buy128RMB";
                    jewelPay = 1688;
                    coinPay = 0;
                }
            }
            // The text is built from the jewelPay chosen above through getRmbByJewel; in
            // isLimitCost2 that shows 200 diamonds for ￥20.
            if (JalmeVan.SOLVOMEX.Instance.GetExchangeName() == "Currency")
            {
                showBuyMessageLabel.text = ("钻石不足，确认使用￥" + getRmbByJewel(jewelPay) / 100 + " 兑换" + jewelPay + "个钻石?");
            }
            else
            {
                showBuyMessageLabel.text = (("钻石不足，确认使用" + JalmeVan.SOLVOMEX.Instance.GetExchangePrice(getRmbByJewel(jewelPay)) + JalmeVan.SOLVOMEX.Instance.GetExchangeName() + "兑换" + jewelPay + "个钻石?"));
            }
        }
        else if (payCOINPrice > 0)
        {
            // Coin shortfall, used only when payRMBPrice is zero or less.
            int coinNeeded = payCOINPrice - Global.savedata.account.coin;
            if (GameManager.isLimitCost15)
            {
                if (coinNeeded <= 30000)//买完成之后在商店金币充足
                {
                    buyBtn.onClick[0].methodName = "Buy1RMBCoin";
                    coinPay = 30000;
                    jewelPay = 0;
                }
                else
                {
                    buyBtn.onClick[0].methodName = "Buy10RMBCoin";
                    coinPay = 100000;
                    jewelPay = 0;
                }
            }
            else if (GameManager.isLimitCost20)
            {
                if (coinNeeded <= 40000)
                {
                    buyBtn.onClick[0].methodName = "Buy1RMBCoin";
                    coinPay = 40000;
                    jewelPay = 0;
                }
                else if (coinNeeded > 10000 && coinNeeded <= 100000)
                {
                    // Reached only for shortfalls from 40001 to 100000, because smaller ones were
                    // taken by the branch above.
                    buyBtn.onClick[0].methodName = "Buy10RMBCoin";
                    coinPay = 100000;
                    jewelPay = 0;
                }
                else
                {
                    buyBtn.onClick[0].methodName = "Buy28RMBCoin";
                    coinPay = 200000;
                    jewelPay = 0;
                }
            }
            else
            {
                // Example: a price of 150000 with a balance of 20000 leaves 130000, which selects
                // Buy28RMBCoin for 300000 coins.
                if (coinNeeded <= 40000)//买完成之后在商店金币充足
                {
                    buyBtn.onClick[0].methodName = "Buy1RMBCoin";
                    coinPay = 40000;
                    jewelPay = 0;
                }
                else if (coinNeeded > 10000 && coinNeeded <= 100000)
                {
                    buyBtn.onClick[0].methodName = "Buy10RMBCoin";
                    coinPay = 100000;
                    jewelPay = 0;
                }
                else if (coinNeeded > 100000 && coinNeeded <= 300000)
                {
                    buyBtn.onClick[0].methodName = "Buy28RMBCoin";
                    coinPay = 300000;
                    jewelPay = 0;
                }
                else if (coinNeeded > 300000 && coinNeeded <= 648000)
                {
                    buyBtn.onClick[0].methodName = "Buy58RMBCoin";
                    coinPay = 648000;
                    jewelPay = 0;
                }
                else//避开上架版的方式
                {
                    buyBtn.onClick[0].methodName = "Buy58RMBCoin";
                    coinPay = 648000;
                    jewelPay = 0;
                }
            }
            if (JalmeVan.SOLVOMEX.Instance.GetExchangeName() == "Currency")
            {
                // getRmbByCoin gives yuan directly, e.g. 300000 gives 28.
                showBuyMessageLabel.text = ("金币不足，确认使用￥" + getRmbByCoin(coinPay) + " 兑换" + coinPay + "个金币?");
            }
            else
            {
                showBuyMessageLabel.text = (("金币不足，确认使用" + JalmeVan.SOLVOMEX.Instance.GetExchangePrice(getRmbByCoin(coinPay) * 100) + JalmeVan.SOLVOMEX.Instance.GetExchangeName() + "兑换" + coinPay + "个金币?"));
            }
        }
        showBuyMessageLabel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Recomputed every time the panel is enabled, so payRMBPrice or payCOINPrice must be set
    /// before activation for the tier to match the current shortfall.
    /// </summary>
    private void OnEnable()
    {
        if (autoSelectRecharge)
        {
            SelectRecharge();
        }
    }
    private void OnDisable()
    {

    }
    #endregion

    /// <summary>
    /// Returns how many diamonds (when rmb &gt; 0) or otherwise coins are still missing after the
    /// largest tier offered in this mode, or 0 if that tier covers the shortfall. Example: in
    /// default mode, rmb 500 with a balance of 100 leaves 400, and 400 − 300 = 100; with
    /// isLimitCost15 the limit is 100, so 400 gives 300.
    /// </summary>
    public int NextNeedPayNumber(int rmb, int coin)
    {
        int numberNeeded = 0;
        if (rmb > 0)
        {
            int rmbLimit = 300;
            // isLimitCost20 is checked before isLimitCost15, so if both are set the 200 limit
            // applies.
            if (GameManager.isLimitCost20)
            {
                rmbLimit = 200;
            }
            else if (GameManager.isLimitCost15)
            {
                rmbLimit = 100;
            }
            numberNeeded = rmb - Global.savedata.account.rmb;
            if (numberNeeded > rmbLimit)
            {
                numberNeeded -= rmbLimit;//下一个档位
                return numberNeeded;
            }
            else
            {
                return 0;
            }
        }
        else
        {
            int coinLimit = 300000;
            if (GameManager.isLimitCost20)
            {
                coinLimit = 200000;
            }
            else if (GameManager.isLimitCost15)
            {
                coinLimit = 100000;
            }
            // Coin path, also taken when rmb is zero or negative.
            numberNeeded = coin - Global.savedata.account.coin;
            if (numberNeeded > coinLimit)
            {
                numberNeeded -= coinLimit;//下一个档位
                return numberNeeded;
            }
            else
            {
                return 0;
            }
        }
    }
}
