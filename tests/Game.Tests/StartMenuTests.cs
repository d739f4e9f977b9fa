/*
 * Boots the start scene as the engine loads it and checks StartMenu's work on the way. It covers
 * channel mapping from the SDK app info, moving an external save into internal storage, schema
 * updates, the first-launch reward, quitting and loading the next scene. Boot builds the hierarchy
 * inactive and wires StartMenu's fields. It then registers the note and loading-panel resources,
 * activates the root and runs one frame, so Awake and then Start see everything in place. Tests
 * set GSDKJNI.AppInfo, GSDKJNI flags and the save files before Boot, since they are read during
 * it.
 */
using System.IO;
using com.daldemex.pigBro2;
using com.dordano.solvomex;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartMenuTests : GameTest
    {
        StartMenu menu;
        ControlUITV control;
        TVBtn start2, findBack, start3;
        GameObject reward;

        /// <summary>
        /// The external and internal saves share the file name SaveData.db, so a move only changes
        /// the folder.
        /// </summary>
        static string External => Path.Combine(Storage.GetExternalStoragePath(null), "SaveData.db");
        static string Internal => Path.Combine(Storage.GetInternalStoragePath(null), "SaveData.db");

        // The start scene as the engine loads it: Awake on activation, Start on the first frame.
        void Boot(bool touch = false)
        {
            var root = Obj("StartMenu");
            root.SetActive(false);
            Obj("Label", Obj("anyKeySprite", root)).AddComponent<UILabel>();
            Obj("Label", Obj("AnnoucePanel", root)).AddComponent<UILabel>();
            start2 = Button("startBtn2", root);
            findBack = Button("findBackBtn", root);
            start3 = Button("startBtn3", root);
            reward = Obj("rewardShowPanel", root);
            reward.SetActive(false);
            control = root.AddComponent<ControlUITV>();
            control.buttons = new[] { start3 };
            // The grid starts with start3 alone; the boot test expects the menu to point the
            // selection at start2.
            control.XCount = control.YCount = 1;
            menu = root.AddComponent<StartMenu>();
            menu.showFightTouchButtons = touch;
            menu.ankeySprite = Obj("ankeySprite", root);
            menu.name2Obj = Obj("name2Obj", root);
            menu.rewardShowPanel = reward;
            menu.startBtn2 = start2.transform;
            menu.findBackBtn = findBack.transform;
            menu.startBtn3 = start3.transform;
            menu.musicObj = EngineHost.Prefab("Music");
            RegisterNote();
            // The scene change goes through a loading panel loaded as a resource.
            EngineHost.RegisterResource("UI/HttpLoadingPanel", EngineHost.Prefab("HttpLoadingPanel"));
            root.SetActive(true);
            EngineHost.Frame();
        }

        // G1
        [Fact]
        public void BootMapsTheChannelMovesTheSaveAndShowsTheStartMenu()
        {
            GSDKJNI.AppInfo["SOLVOMEX_PlatformID"] = "2";
            GSDKJNI.CheckOrderOpen = true;
            SaveAt(External, 123);

            Boot();

            Assert.NotNull(GameObject.Find("SOLVOMEXProxy"));
            Assert.True(StartMenu.IsCheckOrder && GSDKJNI.ReturnCheckOrder);
            // Platform id 2 with no channel name maps to "mi" and "97".
            Assert.Equal(("mi", "97", Storage.AndroidID), (Global.platformStr, Global.platformID, Global.deviceID));
            // The external save is moved: it is gone, the data path is the internal folder, and
            // its 123 coins are read from there.
            Assert.False(File.Exists(External));
            Assert.Equal(Path.GetDirectoryName(Internal), Global.persistendatapath);
            Assert.Equal(123, Global.savedata.account.coin);
            Assert.True(Global.isContainsColumnInTheSaveData("Account", "Pay"));
            Assert.True(start2.gameObject.activeSelf && findBack.gameObject.activeSelf && !menu.ankeySprite.activeSelf);
            Assert.Same(start2, control.nowBtn);
            Assert.False(reward.activeSelf);
        }

        // G2
        [Fact]
        public void AnyKeyOnTheStartButtonEntersTheTutorialThroughLoading()
        {
            Global.persistendatapath = Path.GetDirectoryName(Internal);
            LoadSave();
            Global.SetSaveAccount("player");
            Global.SetSaveID(7);
            Global.savedata.SetLeadFoolishID(2);
            Global.localdb = new LocalDB();

            Boot();
            // The first press only moves the selection from start2 to start3 and loads nothing.
            Tap(KeyCode.UpArrow);
            Assert.Same(start3, control.nowBtn);
            Assert.Equal("", Application.loadedLevelName);
            EngineHost.Run(0.5f);
            Tap(KeyCode.UpArrow);

            // After half a second the next press enters the first level through Loading, and the
            // lead value 2 set above ends at 0.
            Assert.Equal(("Loading", "normal01", 0), (Application.loadedLevelName, Global.LoadName, GameManager.currentLevel));
            Assert.Equal(0, Global.savedata.account.leadfoolishid);
            Assert.NotNull(Global.savedata.account.logintime);
            Assert.Null(GameObject.Find("StartMenu"));
        }

        [Theory]
        [InlineData(3, false)]
        [InlineData(0, true)]
        public void TheMainMenuIsLoadedPastTheTutorialOrByQuickGo(int lead, bool quick)
        {
            Boot();
            Global.savedata.SetLeadFoolishID(lead);

            if (quick)
                menu.quickgo();
            else
                menu.GotoMain();

            // GotoMain with lead 3 and quickgo with lead 0 both load MainMenu through Loading and
            // leave the lead value as it was.
            Assert.Equal(("Loading", "MainMenu", lead), (Application.loadedLevelName, Global.LoadName, Global.savedata.account.leadfoolishid));
        }

        [Theory]
        [InlineData(false, false, true, true)]
        [InlineData(true, true, true, false)]
        [InlineData(true, false, false, false)]
        public void QuitGoesThroughThePlatformsExitDialogWhenItHasOne(bool dialog, bool confirm, bool exiting, bool quit)
        {
            GSDKJNI.ExitDialog = dialog;
            GSDKJNI.ExitConfirmed = confirm;
            Boot();

            menu.QuitGame();

            // With no dialog the engine quits; a confirmed dialog only marks the app as exiting; a
            // cancelled one does neither.
            Assert.Equal((exiting, quit), (GSDKJNI.AppExiting, EngineHost.QuitRequested));
        }

        [Fact]
        public void FirstLaunchRewardIsOfferedOnceOnTouchBuildsAndGranted()
        {
            GSDKJNI.AppInfo["SOLVOMEX_PlatformID"] = "999";
            // A touch build on an unmapped platform id offers the reward and creates a
            // 16-character local user id.
            Boot(true);
            Assert.True(reward.activeSelf);
            Assert.Equal(16, GameManager.userIDLocal.Length);

            menu.TakeRweardBtn();

            Assert.Equal(100, Global.savedata.account.rmb);
            // Taking the reward gives 100 diamonds and a second entry in roleBag.
            Assert.Equal(2, LitJson.JsonMapper.ToObject(Global.GetAllSaveData())["roleBag"].Count);
            Assert.False(reward.activeSelf);
            Assert.Equal("领取成功", GameObject.Find("Note(Clone)/Label").GetComponent<UILabel>().text);
            Application.LoadLevel("StartMenu");
            // Booting the scene again does not offer the reward a second time.
            Boot(true);
            Assert.False(reward.activeSelf);
        }

        [Theory]
        [InlineData("102", null, "egameINTV", "old", false, true, false, false)]
        [InlineData("9", null, "old", "99", true, false, false, false)]
        [InlineData("2", "AheGameTV", "egameINTV", "97", false, false, true, false)]
        [InlineData("10", "SceGameTV", "egameINTV", "105", false, false, false, true)]
        [InlineData("0", null, "old", "old", true, false, false, false)]
        public void TheChannelNameOverridesThePlatformId(string id, string name, string str, string platformId, bool limit20, bool limit15, bool limit10, bool limit2)
        {
            GSDKJNI.AppInfo["SOLVOMEX_PlatformID"] = id;
            GSDKJNI.AppInfo["SOLVOMEX_PlatformName"] = name;
            Global.platformStr = Global.platformID = "old";

            Boot();

            Assert.Equal((str, platformId), (Global.platformStr, Global.platformID));
            // The rows show id 102 giving "egameINTV" with isLimitCost15, id 9 giving "99" with
            // isLimitCost20, and ids 2 and 10 whose channel names give "97" with isLimitCost10 and
            // "105" with isLimitCost2; id 0 changes nothing.
            Assert.Equal((limit20, limit15, limit10, limit2), (GameManager.isLimitCost20, GameManager.isLimitCost15, GameManager.isLimitCost10, GameManager.isLimitCost2));
        }

        [Theory]
        [InlineData(true, false, false, 0)]
        [InlineData(false, true, false, 7)]
        [InlineData(false, false, true, 0)]
        public void TheExternalSaveStaysWhenEmptyOrAnInternalSaveExistsOrOffAndroid(bool emptyExternal, bool internalSave, bool offAndroid, int coin)
        {
            if (offAndroid)
                EngineHost.SetPlatform(RuntimePlatform.WindowsEditor);
            if (internalSave)
                SaveAt(Internal, 7);
            if (emptyExternal)
                File.WriteAllBytes(External, new byte[0]);
            else
                SaveAt(External, 123);
            // With the data path pointed at another folder, any coins read can only come from a
            // save the boot itself chose: 7 from the internal one, otherwise 0.
            Global.persistendatapath = Path.Combine(Dir, "save");

            Boot();

            Assert.True(File.Exists(External));
            Assert.Equal(coin, Global.savedata.account.coin);
        }

        [Fact]
        public void TheSchemaUpdateAddsWhatLaterVersionsAddedOnce()
        {
            Global.InitLocalDB();
            Global.InitSaveData();
            Global.savedata.updateMoney(50, 0);

            // Loading runs the schema updates on a save created fresh: new tables, the UID column
            // and defaults for the new account fields.
            LoadSave();

            Assert.True(Global.isContainsColumnInTheSaveData("petBag", "id") && Global.isContainsColumnInTheSaveData("mountBag", "id"));
            Assert.True(Global.isContainsColumnInTheSaveData("starRewardBag", "chapterId") && Global.isContainsColumnInTheSaveData("PayStrList", "ID"));
            Assert.True(Global.isContainsColumnInTheSaveData("Account", "UID", "String"));
            var a = Global.savedata.account;
            Assert.Equal((50, 1, 1, "0", "0", 0), (a.coin, a.pet, a.mount, a.UID, a.saveaccount, a.pay));
            Assert.Equal("2,4,1,5", a.randomrewardlistid);
            Assert.Equal(2, Global.savedata.getWeapon(2).id);
            var save = Global.GetAllSaveData();

            LoadSave();

            // A second load changes nothing, so each update runs only when its column or table is
            // missing.
            Assert.Equal(save, Global.GetAllSaveData());
        }

        static void SaveAt(string file, int coin)
        {
            // Leaves persistendatapath pointing at the file's folder, where the fresh save with
            // the given coins is written.
            Global.persistendatapath = Path.GetDirectoryName(file);
            Global.InitSaveData();
            Global.savedata.updateMoney(coin, 0);
        }
    }
}
