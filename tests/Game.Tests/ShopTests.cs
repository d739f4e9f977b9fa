/*
 * Exercises the recharge panels and shop of a main menu or battle screen against the GSDKJNI
 * payment layer. Build loads a save and starts the SDK. It then assembles every panel under an
 * inactive root and activates the root once, so components wake with their fields already wired.
 * Tests open panels, click buttons by message, and read back three things: the last pay request
 * through Paying, the account through Acc, and the notices shown through Notes. Purchases come
 * back unpaid until a test sets GSDKJNI.PayAnswersPaid, and order-recovery tests mark orders paid
 * with SetOrderPaid.
 */
using System.Linq;
using System.Text.Json.Nodes;
using com.dordano.solvomex;
using JalmeVan;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>G5 shop payments and G6 order recovery, on the main menu (or battle screen) with its recharge panels.</summary>
    public class ShopTests : GameTest
    {
        ScreenControl screen;
        /// <summary>
        /// recharge is the shop panel that owns the confirm sub-panel enter; select is the
        /// auto-selecting panel opened for a shortfall of diamonds or coins.
        /// </summary>
        RechargeUI recharge, select;
        GameObject enter;
        UIButton confirm, checkBtn;
        ShopManager shop;

        static Account Acc => Global.savedata.account;
        /// <summary>
        /// Parsed afresh on every read, so it reflects the latest request sent; with no request
        /// sent it has nothing to parse, which is why the key test checks LastPayInfoJson directly
        /// for null.
        /// </summary>
        static JsonNode Paying => JsonNode.Parse(GSDKJNI.LastPayInfoJson);

        // The save and the SDK as at start (through StartMenu's Awake when order checking is on), then the screen.
        void Build(string flag = null, string exchange = null, bool battle = false, bool checkOrder = false)
        {
            LoadSave();
            // flag names a public static field of GameManager, such as "isLimitCost20", set true
            // by reflection before any panel wakes so prices are computed under it.
            if (flag != null)
                typeof(GameManager).GetField(flag).SetValue(null, true);
            // With rate 0.5 the price test expects ¥4 to show as 800 and ¥10 as 2000 of the named
            // currency, i.e. the price in cents divided by the rate (1000 / 0.5 = 2000).
            if (exchange != null)
                (GSDKJNI.ExchangeName, GSDKJNI.ExchangeRate) = (exchange, 0.5f);
            if (checkOrder)
            {
                GSDKJNI.CheckOrderOpen = true;
                var start = Obj("StartMenu");
                Add<UILabel>("Label", Obj("anyKeySprite", start));
                // The object is active when StartMenu is added, so its Awake runs here and starts
                // the SDK with order checking on.
                start.AddComponent<StartMenu>();
                // Deactivating it right away keeps the start menu's Start and Update from running
                // on later frames.
                start.SetActive(false);
            }
            else
                SOLVOMEX.Instance.Initialize(null);
            RegisterNote();

            var root = Obj(battle ? "UI" : "MainMenu", null, battle ? "UIControl" : null);
            // Everything below is attached while the root is inactive; activating it at the end
            // wakes all components together with their fields set.
            root.SetActive(false);
            recharge = Panel("recharge", root, false);
            recharge.myJewelNumber = Add<UILabel>("jewels", recharge.gameObject);
            recharge.rmb4Jewel = Add<UILabel>("rmb4", recharge.gameObject);
            // Six labels, which the price test joins after rmb4Jewel in this order.
            recharge.priceLabels = Enumerable.Range(0, 6).Select(i => Add<UILabel>("price", recharge.gameObject)).ToArray();
            enter = Obj("enterRecharge", recharge.gameObject);
            // enter is the confirm sub-panel; tests read its activeSelf to tell whether a purchase
            // is waiting for confirmation.
            enter.SetActive(false);
            recharge.showBuyMessageLabel = Add<UILabel>("message", enter);
            confirm = Button(enter, recharge, "OnPayShiBoYun");
            // The check-order button starts hidden and is handed to the panel only with order
            // checking on; the recovery tests expect it shown once the panel opens.
            checkBtn = Button(recharge.gameObject, recharge, "CheckOrder");
            checkBtn.gameObject.SetActive(false);
            if (checkOrder)
                recharge.checkOrderBtn = checkBtn.gameObject;
            select = Panel("selectRecharge", root, true);
            // Buy1RMB is only the initial wiring: the tier test reads a different method name back
            // once the panel has chosen a tier for the shortfall.
            select.buyBtn = Button(select.gameObject, select, "Buy1RMB");

            if (battle)
                screen = root.AddComponent<UIControl>();
            else
            {
                var main = root.AddComponent<MainMenu>();
                main.rechargePanel = recharge.gameObject;
                // roleId 3 matches the role that the purchase test buys through getRoleInfo(3).
                shop = main.shopmanager = Add<ShopManager>("shop", root);
                (shop.coinLabel, shop.jewelLabel, shop.roleId) = (Add<UILabel>("coin", root), Add<UILabel>("jewel", root), 3);
                (shop.buyRoleBtn, shop.roleInUse) = (Obj("buyRole", root), Obj("inUse", root));
                screen = main;
            }
            (screen.selectRechargePanel, screen.enterRechargePanel) = (select.gameObject, enter);
            root.SetActive(true);
            // One frame lets Start run on the components that have just woken.
            EngineHost.Frame();
        }

        static RechargeUI Panel(string name, GameObject parent, bool auto)
        {
            var panel = Obj(name, parent);
            // Panels stay hidden after the root activates; a test opens them through Open or
            // OpenSelectRechargePanel.
            panel.SetActive(false);
            var r = panel.AddComponent<RechargeUI>();
            r.autoSelectRecharge = auto;
            r.showBuyMessageLabel = Add<UILabel>("message", panel);
            r.noteLabel = Add<UILabel>("note", panel);
            return r;
        }

        static UIButton Button(GameObject parent, RechargeUI target, string method)
        {
            var b = Add<UIButton>(method, parent);
            // The delegate names the method as a string, which the tier test reads back through
            // onClick[0].methodName.
            b.onClick.Add(new EventDelegate(target, method));
            return b;
        }

        static void Open(GameObject panel)
        {
            panel.SetActive(true);
            EngineHost.Frame();
        }

        /// <summary>
        /// SendMessage is synchronous, so the button's onClick delegates have finished when Click
        /// returns.
        /// </summary>
        static void Click(UIButton b) => b.SendMessage("OnClick");

        /// <summary>
        /// Notices are read in hierarchy order, one string each: the text of the first UILabel
        /// under each Notice on the screen.
        /// </summary>
        string[] Notes() => screen.GetComponentsInChildren<Notice>().Select(n => n.GetComponentsInChildren<UILabel>()[0].text).ToArray();

        static void Keys(string keys)
        {
            // 'U', 'D' and 'L' map to their arrows; any other letter taps the right arrow.
            foreach (char k in keys)
                Tap(k == 'U' ? KeyCode.UpArrow : k == 'D' ? KeyCode.DownArrow : k == 'L' ? KeyCode.LeftArrow : KeyCode.RightArrow);
        }

        // G5
        [Fact]
        public void PaidSelectRechargeGrantsDiamondsAndRunsCustomBuyOnce()
        {
            Build();
            int ran = 0;
            // A shortfall of 100 diamonds picks the ¥10 tier, product "0002" at 1000 cents.
            screen.OpenSelectRechargePanel(100, 0, string.Empty, () => ran++);
            EngineHost.Frame();
            GSDKJNI.PayAnswersPaid = true;

            // Two paid clicks buy twice, giving 200 diamonds and pay 20, yet the custom action
            // passed in runs only once.
            Click(select.buyBtn);
            Click(select.buyBtn);

            Assert.Equal(("0002", 1000), ((string)Paying["PropID"], (int)Paying["PriceInCurrency"]));
            Assert.Equal((200, 20, 1), (Acc.rmb, Acc.pay, ran));
            screen.CloseSelectRechargePanel();
            Assert.False(select.gameObject.activeSelf);
            // The first-recharge notice joins the two success notices in Notes only after another
            // frame.
            EngineHost.Frame();
            Assert.Equal(new[] { "充值成功！", "充值成功！", "首次充值成功，云存档已开启！" }, Notes());
        }

        // G6
        [Fact]
        public void UnpaidOrderIsRecordedThenGrantedWhenCheckedPaid()
        {
            Build(checkOrder: true);
            screen.OpenSelectRechargePanel(100, 0, string.Empty, null);
            EngineHost.Frame();

            // Without PayAnswersPaid the buy comes back unpaid and is kept in paystrList for a
            // later check.
            Click(select.buyBtn);
            var order = Assert.Single(Global.savedata.paystrList);
            Assert.Equal(("0002", 0), (order.propid, Acc.rmb));
            Assert.Equal(new[] { "支付取消，若已付款请在商店点击'补单'！" }, Notes());

            Open(recharge.gameObject);
            Assert.True(checkBtn.gameObject.activeSelf);
            // The first check finds the order unpaid and raises its count to 1.
            Click(checkBtn);
            Assert.Equal(1, Global.savedata.paystrList[0].count);
            GSDKJNI.SetOrderPaid(order.orderid);
            // More than three seconds must pass between checks; the next test shows that an
            // immediate second click leaves the count unchanged.
            EngineHost.Run(3.1f);
            Click(checkBtn);
            Assert.Empty(Global.savedata.paystrList);
            Assert.Equal((100, 10), (Acc.rmb, Acc.pay));
            Assert.Equal(new[] { "补单成功100个钻石(10元)" }, Notes());

            // With order checking on, a paid purchase leaves payinfoNow cleared and records
            // nothing in paystrList.
            GSDKJNI.PayAnswersPaid = true;
            Click(select.buyBtn);
            Assert.Null(StartMenu.payinfoNow.PropID);
            Assert.Empty(Global.savedata.paystrList);
        }

        [Fact]
        public void OrderCheckedThreeTimesIsLeftAlone()
        {
            Build(checkOrder: true);
            Global.InsertPayStr(new paystrInfo { orderid = "A1", propid = "0002" });
            Global.InsertPayStr(new paystrInfo { orderid = "B2", propid = "0007" });
            GSDKJNI.SetOrderPaid("B2");
            Open(recharge.gameObject);

            // The first check grants the paid order B2 (product "0007", 100000 coins, pay 10) and
            // raises A1's count to 1; the immediate second click changes nothing.
            Click(checkBtn);
            Click(checkBtn);
            Assert.Equal(("A1", 1), (Global.savedata.paystrList.Single().orderid, Global.savedata.paystrList[0].count));
            for (int i = 0; i < 2; i++)
            {
                EngineHost.Run(3.1f);
                Click(checkBtn);
            }
            // After three unpaid checks A1's count is 3, and even once it is paid the next check
            // neither grants nor removes it.
            GSDKJNI.SetOrderPaid("A1");
            EngineHost.Run(3.1f);
            Click(checkBtn);

            Assert.Equal(3, Assert.Single(Global.savedata.paystrList).count);
            Assert.Equal((0, 100000, 10), (Acc.rmb, Acc.coin, Acc.pay));
        }

        [Fact]
        public void RoleBoughtThroughTheConfirmPanel()
        {
            Build();
            Open(recharge.gameObject);

            // Role 3 costs ¥15 and opens the confirm panel instead of paying at once.
            recharge.BuyPanda(Global.localdb.getRoleInfo(3));
            Assert.True(enter.activeSelf);
            Assert.Equal("确认使用￥15 兑换当前选择角色", recharge.showBuyMessageLabel.text);
            // The unpaid confirm hides the panel and keeps role 1.
            Click(confirm);
            Assert.Equal((false, 1), (enter.activeSelf, Acc.role));
            Assert.Equal(new[] { "支付取消！" }, Notes());

            recharge.BuyPanda(Global.localdb.getRoleInfo(3));
            GSDKJNI.PayAnswersPaid = true;
            Click(confirm);

            Assert.False(enter.activeSelf);
            // The paid confirm sends product "0011" at 1500 cents and sets role 3 and pay 15
            // without touching diamonds; the shop swaps the buy button for the in-use marker.
            Assert.Equal(("0011", 1500), ((string)Paying["PropID"], (int)Paying["PriceInCurrency"]));
            Assert.Equal((3, 15, 0), (Acc.role, Acc.pay, Acc.rmb));
            Assert.False(shop.buyRoleBtn.activeSelf);
            Assert.True(shop.roleInUse.activeSelf);
            Assert.Contains("角色购买成功！", Notes());
            recharge.CloseRechargePanel();
            Assert.False(recharge.gameObject.activeSelf);
        }

        [Theory]
        [InlineData(2, false, "支付取消！")]
        [InlineData(1, true, "支付失败，若已付款请在商店点击'补单'！")]
        [InlineData(1, false, "支付失败")]
        public void UnpaidPurchaseInBattleGrantsNothing(int status, bool checkOrder, string note)
        {
            Build(battle: true);
            StartMenu.IsCheckOrder = checkOrder;
            int ran = 0;
            screen.OpenSelectRechargePanel(0, 50000, string.Empty, () => ran++);
            EngineHost.Frame();
            var proxy = GameObject.Find("SOLVOMEXProxy");
            // Deactivating the SDK proxy holds back the pay answer, so the test delivers a chosen
            // Status by hand.
            proxy.SetActive(false);

            Click(select.buyBtn);
            screen.CloseSelectRechargePanel();
            // While the answer is pending, closing the select panel leaves it open.
            Assert.True(select.gameObject.activeSelf);
            proxy.SetActive(true);
            // The rows show Status 2 giving the cancel notice and Status 1 giving the failure
            // notice, which includes the recovery hint only with order checking on.
            proxy.SendMessage("OnJavaPayResult", "{\"Status\":" + status + "}");

            Assert.Equal(new[] { note }, Notes());
            Assert.Equal((0, 0, 0, 0), (Acc.coin, Acc.rmb, Acc.pay, ran));
            screen.CloseSelectRechargePanel();
            Assert.False(select.gameObject.activeSelf);
        }

        [Theory]
        [InlineData(null, null, "40 ￥4 ￥10 ￥28 ￥4 ￥10 ￥28", "确认使用￥10 兑换100个钻石?")]
        [InlineData("showFightTouchButtons", null, "40 ￥4 ￥10 ￥30 ￥4 ￥10 ￥30", "确认使用￥10 兑换100个钻石?")]
        [InlineData("isLimitCost20", null, "40 ￥4 ￥10 ￥18 ￥4 ￥10 ￥18", "确认使用￥10 兑换100个钻石?")]
        [InlineData("isLimitCost15", null, "30 ￥3 ￥10 ￥18 ￥3 ￥10 ￥18", "确认使用￥10 兑换100个钻石?")]
        [InlineData(null, "点券", "40 800点券 2000点券 5600点券 800点券 2000点券 5600点券", "确认使用2000点券兑换100个钻石?")]
        public void PricesAndConfirmTextFollowLimitAndExchange(string flag, string exchange, string labels, string confirmText)
        {
            Build(flag, exchange);
            Open(recharge.gameObject);
            // The defaults show 40 diamonds for ¥4 and tiers ¥4, ¥10 and ¥28;
            // showFightTouchButtons turns ¥28 into ¥30, isLimitCost20 turns it into ¥18, and
            // isLimitCost15 turns the first tier into 30 diamonds for ¥3.
            Assert.Equal(labels, string.Join(" ", new[] { recharge.rmb4Jewel }.Concat(recharge.priceLabels).Select(l => l.text)));

            recharge.Buy10RMB();
            Assert.Equal(confirmText, recharge.showBuyMessageLabel.text);
            Assert.True(enter.activeSelf);
        }

        [Theory]
        [InlineData(null, 40, 0, "Buy1RMB", "钻石不足，确认使用￥4 兑换40个钻石?", "0001", 400, 40)]
        [InlineData(null, 41, 0, "Buy10RMB", "钻石不足，确认使用￥10 兑换100个钻石?", "0002", 1000, 100)]
        [InlineData(null, 101, 0, "Buy28RMB", "钻石不足，确认使用￥28 兑换300个钻石?", "0003", 2800, 300)]
        [InlineData(null, 649, 0, "Buy128RMB", "钻石不足，确认使用￥128 兑换1688个钻石?", "0005", 12800, 1688)]
        [InlineData("showFightTouchButtons", 101, 0, "Buy28RMB", "钻石不足，确认使用￥30 兑换300个钻石?", "0002", 3000, 300)]
        [InlineData("isLimitCost15", 30, 0, "Buy1RMB", "钻石不足，确认使用￥3 兑换30个钻石?", "0001", 300, 30)]
        [InlineData("isLimitCost20", 101, 0, "Buy28RMB", "钻石不足，确认使用￥18 兑换200个钻石?", "0003", 1800, 200)]
        [InlineData("isLimitCost2", 1, 0, "Buy28RMB", "钻石不足，确认使用￥20 兑换200个钻石?", "0003", 2000, 200)]
        [InlineData(null, 0, 40001, "Buy10RMBCoin", "金币不足，确认使用￥10 兑换100000个金币?", "0007", 1000, 100000)]
        [InlineData(null, 0, 300001, "Buy58RMBCoin", "金币不足，确认使用￥58 兑换648000个金币?", "0009", 5800, 648000)]
        [InlineData("isLimitCost20", 0, 100001, "Buy28RMBCoin", "金币不足，确认使用￥18 兑换200000个金币?", "0008", 1800, 200000)]
        public void SelectRechargeChoosesTheTierForTheMissingAmount(string flag, int rmb, int coin, string method, string text, string propId, int price, int granted)
        {
            Build(flag);
            screen.OpenSelectRechargePanel(rmb, coin, "钻石不足", null);
            EngineHost.Frame();
            // The tier is the first that covers the shortfall: 40 missing diamonds pick ¥4 for 40,
            // 41 pick ¥10 for 100, 101 pick ¥28 for 300, and 40001 missing coins pick ¥10 for
            // 100000.
            Assert.Equal((method, text, "钻石不足"), (select.buyBtn.onClick[0].methodName, select.showBuyMessageLabel.text, select.noteLabel.text));

            GSDKJNI.PayAnswersPaid = true;
            Click(select.buyBtn);
            Assert.Equal((propId, price), ((string)Paying["PropID"], (int)Paying["PriceInCurrency"]));
            // A fresh save has no diamonds or coins, so the sum equals what the tier granted.
            Assert.Equal(granted, Acc.rmb + Acc.coin);
        }

        [Theory]
        [InlineData(null, 300, 0, 0)]
        [InlineData(null, 301, 0, 1)]
        [InlineData("isLimitCost20", 201, 0, 1)]
        [InlineData("isLimitCost15", 0, 100001, 1)]
        [InlineData(null, 0, 300000, 0)]
        public void NextNeedPayNumberIsWhatTheTopTierLeavesMissing(string flag, int rmb, int coin, int next)
        {
            Build(flag);
            // By default 300 missing diamonds leave 0 and 301 leave 1, so the result is the amount
            // beyond 300; under isLimitCost20 the bound is 200.
            Assert.Equal(next, recharge.NextNeedPayNumber(rmb, coin));
        }

        [Fact]
        public void KeySequencesStartTheTestPurchases()
        {
            Build();
            Open(recharge.gameObject);

            // A sequence that matches none of the patterns sends nothing.
            Keys("UUDDRL");
            Assert.Null(GSDKJNI.LastPayInfoJson);
            Keys("UUDDLLRR");
            // UUDDLLRR sends product "0008" at 200 cents, which comes back unpaid.
            Assert.Equal(("0008", 200), ((string)Paying["PropID"], (int)Paying["PriceInCurrency"]));
            Assert.Equal(new[] { "支付取消！" }, Notes());
            // UUDDRRLL opens the confirm panel for 10 diamonds instead of paying.
            Keys("UUDDRRLL");
            Assert.True(enter.activeSelf);
            Assert.EndsWith("兑换10个钻石?", recharge.showBuyMessageLabel.text);
        }

        [Theory]
        [InlineData(false, true, true)]
        [InlineData(false, false, false)]
        [InlineData(true, true, false)]
        public void PayNoteShownOnlyWhenOrdersAreChecked(bool touch, bool checkOrder, bool shown)
        {
            (GameManager.showFightTouchButtons, StartMenu.IsCheckOrder) = (touch, checkOrder);
            var note = Add<ShowPayNote>("payNote");
            EngineHost.Frame();
            // The rows show the note only with order checking on and touch buttons off.
            Assert.Equal(shown, note.gameObject.activeSelf);
        }
    }
}
