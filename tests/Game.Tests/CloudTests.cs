/*
 * Tests the game's cloud features against a local HTTP server: notices, WeChat binding, save
 * upload and throttling, find-back, status notices and purchase upload. xUnit makes one
 * CloudServer per test class, listening on a free loopback port. Each test's constructor points
 * HttpClient.DefaultProxy at that server, loads the save and registers the prefabs the panels
 * load. Tests press remote keys with Tap, then pump frames with RunUntil until the asynchronous
 * answer shows in the UI. Dispose restores the process-wide proxy, and the assembly runs tests one
 * at a time, so they never share it.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using com.dordano.solvomex;
using JalmeVan;
using LitJson;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Class fixture that is built once and shared by every test in CloudTests; disposing it stops
    /// the server.
    /// </summary>
    public sealed class CloudServer : IDisposable
    {
        /// <summary>
        /// Fixed at construction by FreePort and then passed to GameServer.CloudServer.Start.
        /// </summary>
        public readonly int Port = FreePort();
        readonly WebApplication app;

        public CloudServer() { app = GameServer.CloudServer.Start(Port); }

        public void Dispose() => ((IDisposable)app).Dispose();

        /// <summary>
        /// Binding port 0 lets the OS choose an unused port, which LocalEndpoint reports after
        /// Start; Stop frees it again. Tests also use a fresh FreePort as a proxy with nothing
        /// listening, so requests fail as if offline.
        /// </summary>
        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }

    public class CloudTests : GameTest, IClassFixture<CloudServer>
    {
        /// <summary>
        /// Taken before any Proxy call so Dispose can put back the default that the other test
        /// classes see.
        /// </summary>
        readonly IWebProxy proxy = HttpClient.DefaultProxy;
        GameObject main, panel;

        public CloudTests(CloudServer server)
        {
            Proxy(server.Port);
            LoadSave();
            Global.deviceID = "tv1";
            // EngineTest clears the SDK instance before each test, so it is initialised again here
            // before any panel uses it.
            SOLVOMEX.Instance.Initialize("");
            EngineHost.RegisterResource("UI/HttpLoadingPanel", EngineHost.Prefab("HttpLoadingPanel"));
            EngineHost.RegisterResource("UI/NoticeUI", Panel("NoticeUI", false, "Label"));
            EngineHost.RegisterResource("UI/SettingDesPanel", Panel("SettingDesPanel", true));
            // The save list holds one inactive item template with a button and a label; the
            // panel's copies appear as "item(Clone)".
            var list = Panel("SaveListPanel", true);
            var item = Button("item", list).gameObject;
            item.AddComponent<UIButton>();
            Add<UILabel>("Label", item);
            item.SetActive(false);
            EngineHost.RegisterResource("UI/SaveListPanel", list);
        }

        public override void Dispose()
        {
            HttpClient.DefaultProxy = proxy;
            base.Dispose();
        }

        /// <summary>
        /// Replaces a process-wide static, so it redirects HttpClient requests that use the default
        /// proxy, including ones started later in the same test.
        /// </summary>
        static void Proxy(int port) => HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);

        /// <summary>
        /// With remote set, the panel gets a 1×1 ControlUITV whose only button is close, so Return
        /// closes it.
        /// </summary>
        static GameObject Panel(string name, bool remote, params string[] labels)
        {
            var p = EngineHost.Prefab(name);
            var close = Button("closebtn", p);
            close.gameObject.AddComponent<UIButton>();
            foreach (var l in labels)
                Add<UILabel>(l, p);
            if (remote)
            {
                var c = p.AddComponent<ControlUITV>();
                c.buttons = new[] { close };
                c.XCount = c.YCount = 1;
            }
            return p;
        }

        /// <summary>
        /// GameObject.Find only returns active objects, so a deactivated panel or button counts as
        /// not shown.
        /// </summary>
        static bool Shown(string path) => GameObject.Find(path) != null;
        /// <summary>
        /// Throws if the path is not found, so call it only when the object is expected.
        /// </summary>
        static string Text(string path) => GameObject.Find(path).GetComponent<UILabel>().text;
        static string Notice => Text("NoticeUI/Label");
        static bool Loading => Shown("HttpLoadingPanel");

        // The main menu opening its setting panel from the panel's prefab.
        void OpenSettings()
        {
            main = Obj("MainMenu");
            var menu = main.AddComponent<MainMenu>();
            var prefab = EngineHost.Prefab("SettingPanel");
            prefab.SetActive(false);
            foreach (var b in new[] { "closebtn", "SetAccountBtn", "desBtn", "updateBtn", "findBackBtn" })
                Button(b, prefab).gameObject.AddComponent<UIButton>();
            foreach (var l in new[] { "note1", "accountname", "savetime" })
                Add<UILabel>(l, prefab);
            Add<UILabel>("note2", Obj("error", prefab));
            prefab.AddComponent<ControlUITV>();
            EngineHost.RegisterResource("UI/SettingPanel", prefab);
            menu.OpenSettingPanel();
            // The panel the menu opens is expected as a child of MainMenu, which is the path every
            // later lookup uses.
            panel = GameObject.Find("MainMenu/SettingPanel");
            // One frame lets the new panel start before any key is pressed.
            EngineHost.Frame();
        }

        // SetAccountBtn through the remote; the platform's WeChat log-in answers with the account.
        void Bind(string wxId)
        {
            // The platform log-in answers with this id, and the bound account becomes "wx_" plus
            // it.
            GSDKJNI.WXAccountID = wxId;
            OpenSettings();
            Tap(KeyCode.Return);
            // The bind is done once the save time label is active and the loading panel has
            // closed.
            RunUntil(() => Shown("MainMenu/SettingPanel/savetime") && !Loading);
        }

        void Click()
        {
            // Clears the label first so the wait needs a fresh notice, even when it repeats the
            // last text, as with two saves in a row.
            if (Shown("NoticeUI"))
                GameObject.Find("NoticeUI/Label").GetComponent<UILabel>().text = "";
            Tap(KeyCode.Return);
            RunUntil(() => !Loading && Notice != "");
        }

        // The start screen as loaded, its Awake not run.
        static StartMenu StartScreen()
        {
            // Kept inactive so StartMenu's Awake does not run when the component is added.
            var start = Obj("StartMenu");
            start.SetActive(false);
            var annouce = Obj("AnnoucePanel", start);
            Add<UILabel>("Label", annouce);
            AnnoucePanel.GetInstance().Init(annouce.transform);
            return start.AddComponent<StartMenu>();
        }

        static JsonData CloudSave(long id, string account)
        {
            string result = null;
            ServerSaveData.GetInstance().LoadSaveData(new GameArchiving { ID = id, Account = account }, r => result = r);
            RunUntil(() => result != null);
            // The answer's data.Data field is itself a JSON string, so it is parsed a second time
            // to reach the stored save.
            return JsonMapper.ToObject((string)JsonMapper.ToObject(result)["data"]["Data"]);
        }

        // G4
        [Fact]
        public void StartMenuShowsTheStarNoticesWithoutTheMarker()
        {
            StartScreen().GetAnnouceList();
            // The loading panel opens as soon as the request starts, before any frame runs.
            Assert.True(HttpLoadingPanel.GetInstance().transform.gameObject.activeSelf);
            RunUntil(() => AnnoucePanel.GetInstance().transform.gameObject.activeSelf);

            Assert.Equal("新版本上线\n新增无尽模式双人玩法，快来体验！", AnnoucePanel.GetInstance().transform.FindChild("Label").GetComponent<UILabel>().text);
            Assert.False(HttpLoadingPanel.GetInstance().transform.gameObject.activeSelf);
        }

        [Fact]
        public void GameManagerSplitsNoticesByPayer()
        {
            GameManager.Init();
            RunUntil(() => GameManager.AnnounceList.Count > 0);

            Assert.Equal(new[] { "周末登录即送金币，所有玩家均可领取。" }, GameManager.AnnounceList);
            // The list depends on the payer's pay value at read time: with 0 it has one notice,
            // and after pay is set to 6 the same list also has the payer notice, without a new
            // request.
            Global.savedata.account.pay = 6;
            Assert.Equal(new[] { "周末登录即送金币，所有玩家均可领取。", "感谢支持，本周充值玩家额外获得钻石奖励。" }, GameManager.AnnounceList);
        }

        [Fact]
        public void NoNoticesAreAskedOnCyberTV()
        {
            // Leaving the internal network off and naming the platform cyberTV makes both notice
            // calls skip their requests.
            GSDKJNI.InternalNetworkPlatform = false;
            SOLVOMEX.Instance.Initialize("");
            SOLVOMEX.Instance.SOLVOMEXPlatformName = "cyberTV";

            GameManager.Init();
            StartScreen().GetAnnouceList();

            Assert.Null(GameObject.Find("testHttp"));
            // No request object and no loading panel ever exist.
            Assert.Null(HttpLoadingPanel.GetInstance().transform);
        }

        [Fact]
        public void NoticesWithTheServerDownLeaveThePanelHidden()
        {
            // Nothing listens on this port, so the notice request fails.
            Proxy(CloudServer.FreePort());
            StartScreen().GetAnnouceList();
            RunUntil(() => !Loading);

            Assert.False(AnnoucePanel.GetInstance().transform.gameObject.activeSelf);
        }

        // G7
        [Fact]
        public void SettingPanelBindsTheWeChatAccountAndUploadsTheSave()
        {
            Global.savedata.updateMoney(777, 0);

            // The id contains &, = and +, which must reach the server and come back unchanged.
            Bind("b&d=1+2");

            Assert.Equal("wx_b&d=1+2", Global.savedata.account.saveaccount);
            Assert.NotEqual(0, Global.savedata.account.saveid);
            Assert.Equal("绑定成功！", Notice);
            Assert.Equal("账号ID：wx_b&d=1+2", Text("MainMenu/SettingPanel/accountname"));
            Assert.StartsWith("最后保存时间：", Text("MainMenu/SettingPanel/savetime"));
            Assert.True(Shown("MainMenu/SettingPanel/updateBtn") && !Shown("MainMenu/SettingPanel/SetAccountBtn"));
            // 777 coins were set before binding, so finding them in the server copy shows the bind
            // uploaded the save.
            Assert.Equal(777, (int)CloudSave(Global.savedata.account.saveid, "wx_b&d=1+2")["account"]["Coin"]);
        }

        [Fact]
        public void UpdateRunsAtMostEveryTenSeconds()
        {
            Bind("update");

            Click();
            Assert.Equal("存档成功", Notice);
            Click();
            Assert.Equal("点太快拉，请稍后再试", Notice);
            // Advances engine time by 10 s; a second save within that window is refused with the
            // throttle notice.
            EngineHost.Run(10);
            Click();
            Assert.Equal("存档成功", Notice);
        }

        [Fact]
        public void SaveBoundOnAnotherDeviceTurnsToFindBack()
        {
            Bind("moved");
            // The save was bound from device tv1, so saving from tv2 is refused.
            Global.deviceID = "tv2";

            Click();

            Assert.Equal("存档已在其他设备绑定，此设备无法继续存档", Notice);
            Assert.Equal("此存档已在其他设备绑定\n无法继续使用存档功能", Text("MainMenu/SettingPanel/error/note2"));
            Assert.True(Shown("MainMenu/SettingPanel/findBackBtn") && !Shown("MainMenu/SettingPanel/updateBtn"));
        }

        [Fact]
        public void NoNetworkKeepsTheBindingAndShowsTheError()
        {
            Bind("offline");
            // Only requests after the bind fail; the account binding must stay in place.
            Proxy(CloudServer.FreePort());

            Click();

            Assert.Equal("网络异常，请检查网络连接", Notice);
            Assert.Equal("网络异常\n请查看网络连接状态", Text("MainMenu/SettingPanel/error/note2"));
            Assert.True(Shown("MainMenu/SettingPanel/updateBtn"));
            Assert.Equal("wx_offline", Global.savedata.account.saveaccount);
            string removed = null;
            ServerSaveData.GetInstance().RemoveSaveData(r => removed = r, Global.savedata.account.saveid, "wx_offline");
            RunUntil(() => removed != null);
            // A removal also fails while offline and reports "Error".
            Assert.Equal("Error", removed);
        }

        [Theory]
        [InlineData(4001, "存档已在其他设备绑定，此设备无法继续存档")]
        [InlineData(4242, "未知错误4242")]
        public void StatusNotices(int status, string notice)
        {
            Assert.Equal(notice, ServerSaveData.GetInstance().GetNoticeByStatus(status));
        }

        [Fact]
        public void DescriptionPanelTakesTheRemoteAndGivesItBack()
        {
            OpenSettings();
            // RightArrow then Return opens the description panel, which takes over MainMenu's
            // controlTV; the next Return presses its close button and hands controlTV back to the
            // setting panel.
            Tap(KeyCode.RightArrow);
            Tap(KeyCode.Return);

            Assert.True(Shown("MainMenu/SettingDesPanel"));
            Assert.Equal(SettingDesPanel.GetInstance().transform.GetComponent<ControlUITV>(), main.GetComponent<MainMenu>().controlTV);
            Tap(KeyCode.Return);
            Assert.False(Shown("MainMenu/SettingDesPanel"));
            Assert.Equal(panel.GetComponent<ControlUITV>(), main.GetComponent<MainMenu>().controlTV);
        }

        [Fact]
        public void FindBackListsTheAccountsSavesAndLoadsTheChosenOne()
        {
            Global.savedata.updateMoney(4321, 0);
            Bind("find");
            int id = Global.savedata.account.saveid;
            // Spends the coins and clears the account and id after upload, then switches device,
            // so only loading the chosen save can bring back 4321.
            Global.savedata.updateMoney(-4321, 0);
            Global.SetSaveAccount("0");
            Global.SetSaveID(0);
            Global.deviceID = "tv2";

            SettingPanel.GetInstance().GetListBtn();
            RunUntil(() => Shown("MainMenu/SaveListPanel/item(Clone)"));
            Assert.StartsWith("玩家  ", Text("MainMenu/SaveListPanel/item(Clone)/Label"));
            // Return picks the only listed save, and the panel closes after loading it.
            Click();

            Assert.Equal("存档读取成功", Notice);
            Assert.Equal(4321, Global.savedata.account.coin);
            Assert.Equal(("wx_find", id), (Global.savedata.account.saveaccount, Global.savedata.account.saveid));
            Assert.False(Shown("MainMenu/SaveListPanel"));
        }

        [Fact]
        public void PaidPurchaseUploadsTheBoundSave()
        {
            Bind("buyer");
            RegisterNote();
            var shop = Obj("recharge", main);
            shop.SetActive(false);
            var recharge = shop.AddComponent<RechargeUI>();
            // With autoSelectRecharge set, Buy10RMB can run without a selection step; RegisterNote
            // supplies the note prefab its messages need.
            recharge.autoSelectRecharge = true;
            recharge.showBuyMessageLabel = Add<UILabel>("message", shop);
            shop.SetActive(true);
            EngineHost.Frame();
            // The platform pay call now reports success, so the purchase credits 100 and uploads
            // the save.
            GSDKJNI.PayAnswersPaid = true;

            recharge.Buy10RMB();
            RunUntil(() => Global.savedata.account.rmb == 100 && !Loading);

            Assert.Equal(100, (int)CloudSave(Global.savedata.account.saveid, "wx_buyer")["account"]["Diamond"]);
        }
    }
}
