/*
 * Exercises the remote-control menus and the reward, exchange, shop and level screens against the
 * save database. Each test starts from a loaded save and builds the objects a component expects.
 * It drives the component with key taps and engine frames, then checks the screen state and what
 * was stored. Helpers fill a component's fields while its object is inactive and then activate it,
 * so its start-up code sees a complete setup. Sql opens its own connection for each call, so a
 * test can seed rows before a screen starts or count owned roles after a purchase.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>G3 remote-control menus, G8 daily reward, G9 exchange and trial role, G12 level selection.</summary>
    public class MenuTests : GameTest
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so each test starts from a newly loaded
        /// save.
        /// </summary>
        public MenuTests() => LoadSave();

        static object Sql(string sql, params object[] args)
        {
            using var c = new SqliteConnection("Data Source=" + Path.Combine(Global.persistendatapath, "SaveData.db") + ";Pooling=False");
            c.Open();
            var cmd = c.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i < args.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, args[i]);
            return cmd.ExecuteScalar();
        }

        static Account Acc => Global.savedata.account;

        /// <summary>
        /// SQLite returns COUNT(*) as a 64-bit integer, hence the cast to long; 1 means the role is
        /// in the bag once.
        /// </summary>
        static long RoleOwned(int id) => (long)Sql("SELECT COUNT(*) FROM roleBag WHERE id=@p0", id);

        static T Screen<T>(string name) where T : ScreenControl
        {
            RegisterNote();
            return Add<T>(name);
        }

        /// <summary>
        /// Reads the first label of the last Notice under the screen, so a test sees only the most
        /// recent message.
        /// </summary>
        static string Note(Component screen) => screen.GetComponentsInChildren<Notice>().Last().GetComponentsInChildren<UILabel>()[0].text;

        /// <summary>
        /// Builds a remote-controlled grid of named buttons; YCount is a ceiling division, so 5
        /// buttons at 3 a row give (5 + 2) / 3 = 2 rows.
        /// </summary>
        static ControlUITV Panel(string name, int perRow, params string[] buttons)
        {
            var g = Obj(name);
            var btns = buttons.Select(b => Button(b, g)).ToArray();
            // Unity defers Awake and OnEnable of a component added to an inactive object until the
            // object is activated, so the buttons and grid size are set before ControlUITV runs
            // them.
            g.SetActive(false);
            var c = g.AddComponent<ControlUITV>();
            (c.buttons, c.XCount, c.YCount) = (btns, perRow, (btns.Length + perRow - 1) / perRow);
            g.SetActive(true);
            return c;
        }

        /// <summary>
        /// An anonymous panel named p with buttons b0, b1 and so on.
        /// </summary>
        static ControlUITV Panel(int count, int perRow) => Panel("p", perRow, Enumerable.Range(0, count).Select(i => "b" + i).ToArray());

        /// <summary>
        /// A button counts as highlighted when its child named choose is active.
        /// </summary>
        static bool Lit(TVBtn b) => b.transform.FindChild("choose").gameObject.activeSelf;

        [Fact]
        public void RemoteWalksTheGridAndOkClicksTheChosenButton()
        {
            // Five buttons at three a row lay out as 0 1 2 / 3 4, so Down from button 0 reaches 3
            // and Right then reaches 4.
            var p = Panel(5, 3);
            int clicks = 0;
            // Only button 4 gets a click handler, so a count of one proves Return clicked the
            // chosen button and nothing else.
            p.buttons[4].gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(() => clicks++));
            // One frame lets the panel start before any key is tapped.
            EngineHost.Frame();
            Tap(KeyCode.DownArrow);
            Tap(KeyCode.RightArrow);
            Tap(KeyCode.Return);
            Assert.Same(p.buttons[4], p.nowBtn);
            Assert.Equal((true, false), (Lit(p.buttons[4]), Lit(p.buttons[0])));
            Assert.Equal(1, clicks);
        }

        // Grid of 7 at 4 a row: 0 1 2 3 / 4 5 6 and an empty cell.
        [Theory]
        [InlineData("skip", 0, KeyCode.RightArrow, 3)]
        [InlineData("", 3, KeyCode.RightArrow, 0)]
        [InlineData("", 0, KeyCode.LeftArrow, 3)]
        [InlineData("", 3, KeyCode.DownArrow, 3)]
        [InlineData("rows", 3, KeyCode.RightArrow, 4)]
        [InlineData("rows", 4, KeyCode.LeftArrow, 3)]
        [InlineData("stuck", 3, KeyCode.RightArrow, 3)]
        [InlineData("main", 5, KeyCode.UpArrow, 0)]
        public void MovesSkipUnusableButtonsThenWrapOrChangeRow(string rule, int from, KeyCode key, int to)
        {
            var p = Panel(7, 4);
            // Cases: skip hides button 2 and disables button 1's collider, so Right from 0 passes
            // both and lands on 3. With no rule, Right from 3 wraps to 0, Left from 0 wraps to 3,
            // and Down from 3 stays because the cell below is empty. rows turns end-to-end
            // wrapping off and row changes on, so Right from 3 goes to 4 and Left from 4 goes back
            // to 3. stuck only turns wrapping off, so Right from 3 stays. main disables button 1
            // and sets main-menu mode, and Up from 5 lands on 0.
            if (rule == "skip")
                p.buttons[2].gameObject.SetActive(false);
            if (rule == "skip" || rule == "main")
                p.buttons[1].collider.enabled = false;
            if (rule == "rows" || rule == "stuck")
                foreach (var b in p.buttons)
                    b.canEndToEnd = false;
            p.isCanJudgeNextrow = rule == "rows";
            p.isMainMeunBtnControlTv = rule == "main";
            // setPos takes row then column, so button 5 is (1, 1) and button 3 is (0, 3).
            p.setPos(from / 4, from % 4);
            Tap(key);
            Assert.Same(p.buttons[to], p.nowBtn);
        }

        [Theory]
        [InlineData(7, 3, 0, 2, 3, 3, 6)]
        [InlineData(2, 3, 2, 0, 2, 1, 1)]
        [InlineData(12, 4, 9, 9, 4, 3, 11)]
        [InlineData(10, 7, 5, 1, 7, 2, -1)]
        public void TableIsBuiltRowByRowAndAStartOutsideItWalksBack(int count, int perRow, int x, int y, int xCount, int yCount, int chosen)
        {
            // The panel is built as one column first; refreshButtonsTable then re-lays the same
            // buttons at perRow a row and chooses the button at column x, row y.
            var p = Panel(count, 1);
            p.barSlider = Add<UISlider>("bar");
            // Cases: 7 at 3 a row gives 3 by 3, and (0, 2) is 2 × 3 + 0 = 6. With 2 buttons at 3 a
            // row the width shrinks to 2, so start column 2 is outside and the cursor steps back
            // to 1. 12 at 4 a row is 4 by 3, and (9, 9) ends on the last button, 11. 10 at 7 a row
            // is 7 by 2, and for (5, 1), which would be 12, no button is chosen.
            p.refreshButtonsTable(p.buttons, count, perRow, 0, x, y);
            Assert.Equal((xCount, yCount), (p.XCount, p.YCount));
            Assert.Same(chosen < 0 ? null : p.buttons[chosen], p.nowBtn);
        }

        [Fact]
        public void AnEdgeHandsTheRemoteToTheNeighbourAfterAPauseAndBackClicksTheBackButton()
        {
            // The main menu records which panel holds the remote; b gets control first and a
            // second, so a has control when the keys arrive.
            var menu = Screen<MainMenu>("MainMenu");
            var a = Panel("a", 2, "a0", "a1");
            var b = Panel("b", 1, "b0");
            // With wrapping off, Right at a's last column cannot move; that edge hands control to
            // rightControl.
            foreach (var btn in a.buttons)
                btn.canEndToEnd = false;
            a.rightControl = b;
            int backs = 0;
            b.backBtn = Obj("back");
            b.backBtn.AddComponent<UIButton>().onClick.Add(new EventDelegate(() => backs++));
            // An idle panel shares b's back button, so a count of exactly one shows Escape clicks
            // it once.
            Panel("idle", 1, "i0").backBtn = b.backBtn;
            menu.ChangeTVControl(b.gameObject);
            menu.ChangeTVControl(a.gameObject);
            EngineHost.Frame();
            Tap(KeyCode.RightArrow);
            Tap(KeyCode.RightArrow);
            // The second Right reaches the edge: a disables itself and unlights its button, but
            // the menu has not handed control over yet.
            Assert.Equal((false, false), (a.enabled, Lit(a.buttons[1])));
            Assert.Same(a, menu.controlTV);
            // After 0.15 seconds b holds the remote.
            EngineHost.Run(0.15f);
            Assert.Same(b, menu.controlTV);
            Tap(KeyCode.Escape);
            Assert.Equal(1, backs);
        }

        [Fact]
        public void WaitControlUIHoldsTheRemoteForSevenTenthsOfASecond()
        {
            var p = Panel(2, 2);
            // With WaitControlUI on the panel the first Right does nothing; after 0.7 seconds the
            // same key moves to button 1.
            p.gameObject.AddComponent<WaitControlUI>();
            Tap(KeyCode.RightArrow);
            Assert.Same(p.buttons[0], p.nowBtn);
            EngineHost.Run(0.7f);
            Tap(KeyCode.RightArrow);
            Assert.Same(p.buttons[1], p.nowBtn);
        }

        /// <summary>
        /// Builds the daily reward panel under a new main menu with one entry per day. Each entry
        /// has the children DailyRewardUI reads: a jewel sprite under backgrounds, a weapon
        /// animation, and the taken, lock and label objects. The day number reaches an entry only
        /// through its object name.
        /// </summary>
        static DailyRewardUI[] Calendar(params int[] days)
        {
            var menu = Screen<MainMenu>("MainMenu");
            menu.dailyRewardPanel = Obj("daily", menu.gameObject);
            return days.Select(day =>
            {
                var g = Obj("day" + day, menu.dailyRewardPanel);
                Add<UISprite>("jewelSprite", Obj("backgrounds", g));
                Add<SkeletonAnimation>("weapon", g);
                var d = g.AddComponent<DailyRewardUI>();
                (d.haveTakeReward, d.lockObj, d.jewelNumberLabel) = (Obj("taken", g), Obj("lock", g), Add<UILabel>("label", g));
                return d;
            }).ToArray();
        }

        [Fact]
        public void DailyRewardIsTakenOnceAndTheCalendarMovesOn()
        {
            var days = Calendar(1, 2);
            EngineHost.Frame();
            // With the loaded save day 1 can be taken and day 2 cannot, and day 1's label shows
            // its item reward.
            Assert.Equal((true, false, "炸弹x2"), (days[0].cantake, days[1].cantake, days[0].jewelNumberLabel.text));
            days[0].TakeReward();
            // The second take on the same day is refused with a notice, and 1.1 seconds later the
            // panel is closed.
            days[0].TakeReward();
            Assert.Equal("无法领取", Note(MainMenu.GetInstance()));
            EngineHost.Run(1.1f);
            Assert.False(MainMenu.GetInstance().dailyRewardPanel.activeSelf);
            // Reloading the save shows the reward was stored: item 1 now counts 2 and the calendar
            // stands at day 2.
            Global.InitSaveData();
            Assert.Equal((2, 2), (Global.savedata.SearchIteminBag(1).count, Acc.dailyreward));
        }

        [Theory]
        [InlineData(1, 3, true)]
        [InlineData(0, 3, false)]
        [InlineData(1, 4, false)]
        public void ADayOpensOnANewDateInItsTurn(int daysAgo, int day, bool open)
        {
            // Day 3 is the current day and the last take was daysAgo days back. Taken yesterday,
            // day 3 opens. Taken today, day 3 stays closed and shows as taken. Day 4 is not yet
            // due, so it is neither open nor marked.
            Global.savedata.account.dailyreward = 3;
            Global.savedata.account.takerewardtime = DateTime.Now.AddDays(-daysAgo).ToString();
            var d = Calendar(day)[0];
            EngineHost.Frame();
            Assert.Equal((open, day == 3 && !open), (d.cantake, d.haveTakeReward.activeSelf));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheWeaponDayGivesTheWeaponUnlessOwnedThenItsItems(bool owned)
        {
            // Owning weapon 7 beforehand changes the day 7 icon from the weapon to diamonds and
            // the reward to 50 diamonds. Either way weapon 7 is owned afterwards and the calendar
            // restarts at day 1.
            if (owned)
                Global.savedata.buyWeapon(7);
            Global.savedata.account.dailyreward = 7;
            var d = Calendar(7)[0];
            EngineHost.Frame();
            Assert.Equal(owned ? "diamond" : "weapon_7", d.icon.spriteName);
            d.TakeReward();
            Assert.Equal((7, owned ? 50 : 0, 1), (Global.savedata.getWeapon(7).id, Acc.rmb, Acc.dailyreward));
        }

        // Closed; it picks its tier when opened.
        static RechargeUI Recharge(ScreenControl screen)
        {
            // Fields are set while the object is inactive. The buy button is bound by method name,
            // and tests read onClick[0].methodName to see which tier was picked.
            var g = Obj("recharge", screen.gameObject);
            g.SetActive(false);
            var r = g.AddComponent<RechargeUI>();
            (r.autoSelectRecharge, r.showBuyMessageLabel, r.buyBtn) = (true, Add<UILabel>("message", g), Add<UIButton>("buy", g));
            r.buyBtn.onClick.Add(new EventDelegate(r, "Buy1RMB"));
            // Each call replaces screen.selectRechargePanel, so when two recharge panels are made,
            // the screen opens the one made last.
            screen.selectRechargePanel = g;
            return r;
        }

        static ExchangePanel Exchange(ScreenControl screen)
        {
            // A yes/no panel with the Label, jewel and coin labels; ExchangePanel is added to the
            // same object as its ControlUITV.
            var c = Panel("exchange", 2, "YesBtn", "NoBtn");
            foreach (var b in c.buttons)
                b.gameObject.AddComponent<UIButton>();
            foreach (var n in new[] { "Label", "jewel", "coin" })
                Add<UILabel>(n, c.gameObject);
            screen.exchangePanel = c.gameObject;
            return c.gameObject.AddComponent<ExchangePanel>();
        }

        static string Text(Component c, string child) => c.transform.FindChild(child).GetComponent<UILabel>().text;

        [Fact]
        public void ExchangeBuysTheMissingCoinsWithWholeDiamonds()
        {
            // Coins 0, diamonds 5.
            Global.savedata.updateMoney(0, 5);
            var menu = Screen<MainMenu>("MainMenu");
            var shop = Panel("shop", 1, "item");
            var ex = Exchange(menu);
            ex.mainmenu = menu;
            menu.ChangeTVControl(shop.gameObject);
            EngineHost.Frame();
            // 2500 coins are missing. At 1000 coins a diamond this rounds up to 3 whole diamonds,
            // which buy 3000 coins. The shop panel passed in here is where the remote returns
            // after the exchange.
            ex.Refresh(2500, shop.gameObject);
            menu.ChangeTVControl(ex.gameObject);
            Assert.Equal(("3", "3000"), (Text(ex, "jewel"), Text(ex, "coin")));
            // Return presses the first button, Yes, which spends 3 of the 5 diamonds.
            Tap(KeyCode.Return);
            Assert.Equal((3000, 2), (Acc.coin, Acc.rmb));
            Assert.Equal(("兑换成功", false), (Note(menu), ex.gameObject.activeSelf));
            Assert.Same(shop, menu.controlTV);
        }

        [Fact]
        public void ExchangeWithTooFewDiamondsOpensARechargeThatCoversThePrice()
        {
            // 37 diamonds cannot cover 90000 coins, which need 90. The recharge opens priced at 90
            // with the Buy10RMB handler, nothing is spent, and the exchange stays open.
            Global.savedata.updateMoney(0, 37);
            var ui = Screen<UIControl>("UIControl");
            var recharge = Recharge(ui);
            var ex = Exchange(ui);
            ex.uicontrol = ui;
            ex.Refresh(90000, null);
            // SendMessage calls OnClick on the Yes button's components, as a click would.
            ex.transform.FindChild("YesBtn").SendMessage("OnClick");
            Assert.Equal((true, 90, "Buy10RMB"), (recharge.gameObject.activeSelf, recharge.payRMBPrice, recharge.buyBtn.onClick[0].methodName));
            Assert.Equal((0, 37, true), (Acc.coin, Acc.rmb, ex.gameObject.activeSelf));
        }

        static TryRoleGameOver TryRole(UIControl ui)
        {
            // The shop starts closed so the test can see the purchase open it. The success prefab
            // is registered so the purchase can load it.
            ui.shopPanel = Obj("shop");
            ui.shopPanel.SetActive(false);
            EngineHost.RegisterResource("Prefabs/UI/buySuccess", EngineHost.Prefab("buySuccess"));
            var g = Obj("tryRole");
            g.SetActive(false);
            var t = g.AddComponent<TryRoleGameOver>();
            (t.uicontrol, t.price, t.note) = (ui, Add<UILabel>("price", g), Add<UILabel>("note", g));
            g.SetActive(true);
            return t;
        }

        [Fact]
        public void TrialRoleIsBoughtForDiamondsAfterTheBattle()
        {
            // Trial role 3 costs 150 diamonds, so 200 leave 50 and the role is written to roleBag.
            GameManager.nowRoleIDP1 = 3;
            Global.savedata.updateMoney(0, 200);
            var ui = Screen<UIControl>("UIControl");
            var t = TryRole(ui);
            Assert.Equal(("X 150", "钢铁熊猫：生命更高"), (t.price.text, t.note.text));
            t.Buy();
            Assert.Equal((50, 1L), (Acc.rmb, RoleOwned(3)));
            // The success prefab's clone lands under the screen and the shop opens.
            Assert.True(ui.transform.FindChild("buySuccess(Clone)") && ui.shopPanel.activeSelf);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TrialRoleWithTooFewDiamondsOffersARechargeUnlessDailyLogin(bool dailyLogin)
        {
            // With no diamonds added the purchase falls short. If the daily login flag is set,
            // only a notice appears. Otherwise a recharge opens at the 150 price, and once 150
            // diamonds arrive customBuy completes the purchase, closes the recharge and opens the
            // shop.
            GameManager.showDailyLogin = dailyLogin;
            GameManager.nowRoleIDP1 = 3;
            var ui = Screen<UIControl>("UIControl");
            var recharge = Recharge(ui);
            TryRole(ui).Buy();
            Assert.Equal(!dailyLogin, recharge.gameObject.activeSelf);
            if (dailyLogin)
            {
                Assert.Equal("钻石不足！", Note(ui));
                return;
            }
            Assert.Equal(150, recharge.payRMBPrice);
            Global.savedata.updateMoney(0, 150);
            recharge.customBuy();
            Assert.Equal((0, 1L), (Acc.rmb, RoleOwned(3)));
            Assert.Equal((false, true), (recharge.gameObject.activeSelf, ui.shopPanel.activeSelf));
        }

        [Theory]
        [InlineData(60, true)]
        [InlineData(20, false)]
        public void LimitedChannelSellsRolesForDiamondsOrOpensTheRecharge(int rmb, bool bought)
        {
            // With isLimitCost2 role 2 is sold for diamonds. 60 buy it and leave 10, so the price
            // is 50. With only 20 the select recharge opens at 50 and the balance is kept.
            GameManager.isLimitCost2 = true;
            Global.savedata.updateMoney(0, rmb);
            var menu = Screen<MainMenu>("MainMenu");
            var shop = menu.shopmanager = Add<ShopManager>("shop");
            (shop.coinLabel, shop.jewelLabel, shop.roleId) = (Add<UILabel>("coin"), Add<UILabel>("jewel"), 2);
            (shop.buyRoleBtn, shop.roleInUse) = (Obj("buyRole"), Obj("inUse"));
            // seller is opened and run for a frame before it sells; select, made last, is the
            // screen's selectRechargePanel.
            var seller = Recharge(menu);
            var select = Recharge(menu);
            seller.gameObject.SetActive(true);
            EngineHost.Frame();
            seller.BuySheep(Global.localdb.getRoleInfo(2));
            // A bought role becomes the account's current role.
            Assert.Equal(bought, Acc.role == 2);
            Assert.Equal(bought ? 1 : 0, RoleOwned(2));
            Assert.Equal(!bought, select.gameObject.activeSelf);
            if (bought)
                Assert.Equal(("角色购买成功！", "10", false), (Note(menu), shop.jewelLabel.text, shop.buyRoleBtn.activeSelf));
            else
                Assert.Equal((50, 20), (select.payRMBPrice, Acc.rmb));
        }

        /// <summary>
        /// Five pages of 20 buttons named page{p}_{i}; the controller starts on page 0's buttons in
        /// a 7 by 3 grid. Everything is set while the object is inactive so LevelUpDown starts with
        /// its pages and button parents assigned.
        /// </summary>
        static LevelUpDown Levels()
        {
            var g = Obj("levels");
            var pages = Enumerable.Range(0, 5).Select(p => Obj("page" + p, g)).ToArray();
            foreach (var page in pages)
                for (int i = 0; i < 20; i++)
                    Button(page.name + "_" + i, page);
            g.SetActive(false);
            var c = g.AddComponent<ControlUITV>();
            (c.XCount, c.YCount, c.buttons) = (7, 3, pages[0].GetComponentsInChildren<TVBtn>());
            var l = g.AddComponent<LevelUpDown>();
            (l.biglevels, l.buttonsFather) = (pages, pages.Select(p => p.transform).ToArray());
            return l;
        }

        /// <summary>
        /// Marks levels 1 to upTo as played by inserting their ids into levelData.
        /// </summary>
        static void Played(int upTo)
        {
            for (int i = 1; i <= upTo; i++)
                Sql("INSERT INTO levelData (id) VALUES (@p0)", i);
        }

        [Fact]
        public void LevelPageOpensOnTheFirstUnplayedLevel()
        {
            // With 29 levels played the first unplayed level is 30. Pages hold 20 levels, so it is
            // on page 1 at position 30 − 21 = 9.
            Played(29);
            GameManager.backtype = BackToMainType.BATTLEREADY;
            var l = Levels();
            l.gameObject.SetActive(true);
            EngineHost.Frame(2);
            Assert.Equal(new[] { false, true, false, false, false }, l.biglevels.Select(p => p.activeSelf));
            var c = l.GetComponent<ControlUITV>();
            Assert.Equal("page1_9", c.nowBtn.name);
            Tap(KeyCode.RightArrow);
            Assert.Equal("page1_10", c.nowBtn.name);
            // Entering from BATTLEREADY consumes the flag, which is reset to NONE.
            Assert.Equal(BackToMainType.NONE, GameManager.backtype);
            GameManager.currentLevel = 5;
            // UselastPos goes to the current level instead: level 5 is page 0, position 4.
            l.UselastPos();
            EngineHost.Frame(2);
            Assert.Equal("page0_4", c.nowBtn.name);
        }

        [Theory]
        [InlineData(BackToMainType.NONE, 1, 0, "page0_0")]
        [InlineData(BackToMainType.CHOOSELEVEL, 5, 0, "page0_4")]
        [InlineData(BackToMainType.CHOOSELEVEL, 150, 4, "page4_19")]
        public void LevelPageAndCursorFollowWhereTheMenuWasEntered(BackToMainType back, int current, int page, string chosen)
        {
            // Cases: entered with NONE the cursor starts at the first level. With CHOOSELEVEL it
            // goes to the current level, so 5 gives page0_4. 150 is capped at 100, the last button
            // of the last page, page4_19.
            Played(29);
            GameManager.backtype = back;
            GameManager.currentLevel = current;
            var l = Levels();
            l.gameObject.SetActive(true);
            EngineHost.Frame(2);
            Assert.True(l.biglevels[page].activeSelf);
            Assert.Equal(chosen, l.GetComponent<ControlUITV>().nowBtn.name);
            Assert.Equal(Math.Min(current, 100), GameManager.currentLevel);
        }

        [Fact]
        public void TwoPlayerLevelButtonShowsItsRecordAndOpensTheReadyPanel()
        {
            // A stored challenge score for id 3; the button's name is the only place that id
            // appears.
            Sql("INSERT INTO challengeData (id, score) VALUES (@p0, @p1)", 3, 1200);
            var menu = Screen<MainMenu>("MainMenu");
            menu.infinite2PReadyPanel = Obj("ready");
            menu.infinite2PReadyPanel.SetActive(false);
            var b = Add<Infinite2pBtn>("3");
            (b.main, b.record) = (menu, Add<UILabel>("record"));
            EngineHost.Frame();
            Assert.Equal("1200", b.record.text);
            // Clicking opens the two-player ready panel and sets BarcodeCam.isNeedShow; entering
            // afterwards starts level 3.
            b.SendMessage("OnClick");
            Assert.True(menu.infinite2PReadyPanel.activeSelf && BarcodeCam.isNeedShow);
            menu.EnterGameNoHeart();
            Assert.Equal(3, GameManager.currentLevel);
        }

        [Fact]
        public void DebugLevelSetsTheBattleBeforeItStarts()
        {
            Add<GameControl>("GameControl");
            var g = Obj("debug");
            g.SetActive(false);
            // Fields are set while inactive. On activation the level, mode and test flag are set
            // at once, and the scene index and monster level follow after one frame.
            var d = g.AddComponent<DebugLevel>();
            (d.level, d.monsterlevel, d.gamemode) = (12, 3, GameMode.AIFLGHT);
            g.SetActive(true);
            Assert.Equal((12, GameMode.AIFLGHT, false), (GameManager.currentLevel, GameManager.gamemode, GameManager.testMode));
            EngineHost.Frame();
            Assert.Equal((2, 3), (GameManager.Sceneindex, GameControl.monsterLevel));
        }
    }
}
