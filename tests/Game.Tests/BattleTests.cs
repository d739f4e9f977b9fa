using System.Collections.Generic;
using JalmeVan;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BattleTests : GameTest
    {
        /// <summary>
        /// Both fields are set by Battle(). Tests that never call it leave them null.
        /// </summary>
        UIControl ui;
        GameControl control;

        /// <summary>
        /// Sets up a running battle: save data loaded, gameproduce set to GAMING, and a UIControl
        /// and a GameControl carrying the tags the game code finds them by. The two purchase panels
        /// start hidden, so a test can tell when one of them has been opened.
        /// </summary>
        void Battle()
        {
            LoadSave();
            GameManager.gameproduce = GameProduce.GAMING;
            ui = Add<UIControl>("UIControl");
            ui.tag = "UIControl";
            (ui.buyItemPanel = Obj("BuyItem")).SetActive(false);
            (ui.buyItem03Panel = Obj("BuyItem03")).SetActive(false);
            control = Add<GameControl>("GameControl");
            control.tag = "GameControl";
        }

        /// <summary>
        /// Grants count of item id through TakeReward, then builds a UseItem with a Count label as
        /// its child. It runs one frame before returning, so the item has been through a frame
        /// before the test uses it.
        /// </summary>
        UseItem Item(int id, int count)
        {
            Global.savedata.TakeReward(id, count);
            var item = Add<UseItem>("Item" + id);
            item.id = id;
            item.countLabel = Add<UILabel>("Count", item.gameObject);
            EngineHost.Frame();
            return item;
        }

        /// <summary>
        /// Relies on the stub's bool conversion, which is false for null or destroyed objects. The
        /// result has one flag per argument, in argument order.
        /// </summary>
        static bool[] Alive(params Object[] all) => all.Select(o => (bool)o).ToArray();

        /// <summary>
        /// Puts the component's game object at world x with y and z zero, and returns the same
        /// component so a call can wrap Add&lt;T&gt;.
        /// </summary>
        static T At<T>(float x, T c) where T : Component
        {
            c.transform.position = new Vector3(x, 0, 0);
            return c;
        }

        /// <summary>
        /// The defaults give a plain walker: path Move2 and the MonsterName value 0.
        /// </summary>
        static MonsterFather Monster(float x, MovePath path = MovePath.Move2, MonsterName kind = 0)
        {
            var m = At(x, Add<MonsterFather>("Monster"));
            m.path = path;
            m.monstername = kind;
            return m;
        }

        /// <summary>
        /// The test expects one LeftArrow tap to use the bomb item. Near (x 3), rock (x -4) and
        /// balloon (x 2) are destroyed, while far (x 9) survives. The label and the bag then show
        /// 0, and a second tap with none left opens the BuyItem panel.
        /// </summary>
        [Fact]
        public void BombItemHitsWhatIsInRangeAndIsSpent()
        {
            Battle();
            var near = Monster(3);
            var far = Monster(9);
            var rock = At(-4, Add<Obstacle>("Rock"));
            var balloon = At(2, Add<Balloon>("Balloon"));
            var item = Item(1, 1);

            Tap(KeyCode.LeftArrow);
            Assert.Equal(new[] { false, true, false, false }, Alive(near, far, rock, balloon));
            Assert.Equal("0", item.countLabel.text);
            Assert.Equal(0, Global.savedata.SearchIteminBag(1).count);
            Tap(KeyCode.LeftArrow);
            Assert.True(ui.buyItemPanel.activeSelf);
        }

        /// <summary>
        /// Each row gives the bag count expected after the click and which buy panel, if any, must
        /// show. With nothing in the bag and no speed-down, item 1 opens BuyItem and item 3 opens
        /// BuyItem03. With SpeedDown true, or for item 2, neither panel opens.
        /// </summary>
        [Theory]
        [InlineData(1, 1, false, null)]
        [InlineData(1, 0, false, "BuyItem")]
        [InlineData(1, 0, true, null)]
        [InlineData(2, 0, false, null)]
        [InlineData(3, 0, false, "BuyItem03")]
        public void AnItemIsSpentOnlyWhenItsSkillFires(int id, int count, bool speedDown, string panel)
        {
            Battle();
            GameManager.SpeedDown = speedDown;
            var item = Item(id, count);
            item.SendMessage("OnClick");
            Assert.Equal(count, Global.savedata.SearchIteminBag(id).count);
            Assert.Equal((panel == "BuyItem", panel == "BuyItem03"), (ui.buyItemPanel.activeSelf, ui.buyItem03Panel.activeSelf));
        }

        /// <summary>
        /// The door sits at x 20 but its head is at local -18. Under the stub's additive positions
        /// that puts the head at world x 2, so the door is expected to be hit by way of its head.
        /// The wolf05 at 0 and the invincible walker at 1 are expected to survive, and the jumper
        /// at 4 to be destroyed.
        /// </summary>
        [Fact]
        public void BombSparesTheImmuneAndHitsTheDoorByItsHead()
        {
            Battle();
            var ufo = Monster(0, kind: MonsterName.monster_wolf05);
            var shielded = Monster(1);
            shielded.invincible = true;
            var door = Monster(20, MovePath.JUMP, MonsterName.monster_door01);
            door.invincible = true;
            door.head = Obj("head", door.gameObject).transform;
            door.head.localPosition = new Vector3(-18, 0, 0);
            var jumper = Monster(4, MovePath.JUMP);
            GameManager.Boom(Vector3.zero, 5, 100, JoyControl.P1);
            EngineHost.Frame();
            Assert.Equal(new[] { true, true, false, false }, Alive(ufo, shielded, door, jumper));
        }

        /// <summary>
        /// The blue skill is expected to reach by kind, not by distance. The walker at 30, the
        /// arrived monster at -30 and the bullet at 50 are all destroyed. The AirShip-tagged
        /// monster, the door, the boss and the jumper are all left alive although they stand at x
        /// 1.
        /// </summary>
        [Fact]
        public void VortexPullsInOnlyWalkersAndTakesEveryBullet()
        {
            Battle();
            var ship = Monster(1);
            ship.tag = "AirShip";
            var door = Monster(1, kind: MonsterName.monster_door01);
            var boss = Monster(1, kind: MonsterName.boss_death);
            var jumper = Monster(1, MovePath.JUMP);
            var walker = Monster(30);
            var arrived = Monster(-30, MovePath.ARRIVE);
            var bullet = At(50, Add<MonsterWeapon>("Bullet"));
            control.useBlueSKill();
            EngineHost.Frame();
            Assert.Equal(new[] { true, true, true, true, false, false, false }, Alive(ship, door, boss, jumper, walker, arrived, bullet));
        }

        /// <summary>
        /// The walker must still be at x 10 after 2.9 s and must have moved by 3.1 s.
        /// getmonsterTrace then gives the walker, then the jumper, then null, so the ARRIVE monster
        /// is never handed out and no monster comes twice.
        /// </summary>
        [Fact]
        public void FireRainFreezesWalkersAndTracesHandEachMonsterOnce()
        {
            Battle();
            var arrived = Monster(0, MovePath.ARRIVE);
            var walker = Monster(10);
            var jumper = Monster(0, MovePath.JUMP);
            Assert.True(control.useYellowSkill());
            EngineHost.Run(2.9f);
            Assert.Equal(10f, walker.transform.position.x);
            EngineHost.Run(0.2f);
            Assert.True(walker.transform.position.x < 10f);

            Assert.Same(walker, GameManager.getmonsterTrace());
            Assert.Same(jumper, GameManager.getmonsterTrace());
            Assert.Null(GameManager.getmonsterTrace());
        }

        /// <summary>
        /// The weapon string lays out four slots: weapon 2, then 1, then 3, then 0. The test
        /// expects the fourth slot hidden, slot 1 with no bullet label and slot 2 showing 100.
        /// Clicking weapon 3 leaves the first slot chosen. Two more clicks on the chosen weapon 1
        /// end with one 500-coin refill: bullets go from 100 to 200, coin ends at 100 and a -500
        /// popup appears. Switching to weapon 2 and clicking it again charges nothing.
        /// </summary>
        [Fact]
        public void EquipBarSwitchesOwnedWeaponsAndBuysAmmoForTheOneInHand()
        {
            LoadSave();
            Global.savedata.buyWeapon(1);
            Global.savedata.updateMoney(600, 0);
            Global.savedata.account.weapon = "2,1,3,0";
            GameManager.playerObj = Add<PlayerAnimation>("Player").gameObject;
            var number = EngineHost.Prefab("subNumberObj");
            Add<UILabel>("Number", number);
            // The popup prefab is registered under the path Resources.Load is asked for. The
            // game's clone of it is then found under the slot as subNumberObj(Clone).
            EngineHost.RegisterResource("Prefabs/UI/subNumberObj", number);
            var bar = Obj("Bar");
            var slots = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                slots[i] = Obj("Btn" + (i + 1), bar);
                Obj("choose", slots[i]);
                Add<UILabel>("Label", slots[i]);
                Add<UILabel>("bullet", slots[i]);
                Add<SkeletonAnimation>("0", slots[i]);
            }
            var window = bar.AddComponent<GameEquipWindow>();
            EngineHost.Frame();
            UILabel Bullets(int i) => slots[i].transform.Find("bullet").GetComponent<UILabel>();
            bool Chosen(int i) => slots[i].transform.Find("choose").gameObject.activeSelf;
            Assert.False(slots[3].activeSelf);
            Assert.False(Bullets(0).gameObject.activeSelf);
            Assert.Equal("100", Bullets(1).text);

            window.ClickEquip(slots[2]);
            Assert.True(Chosen(0));
            window.ClickEquip(slots[1]);
            Assert.Equal(1, GameManager.nowWeaponID);
            Assert.True(Chosen(1) && !Chosen(0));

            window.ClickEquip(slots[1]);
            window.ClickEquip(slots[1]);
            EngineHost.Frame();
            Assert.Equal(100, Global.savedata.account.coin);
            Assert.Equal("200", Bullets(1).text);
            Assert.Equal("-500", slots[1].transform.Find("subNumberObj(Clone)/Number").GetComponent<UILabel>().text);

            window.ClickEquip(slots[0]);
            window.ClickEquip(slots[0]);
            Assert.Equal(2, GameManager.nowWeaponID);
            Assert.Equal(100, Global.savedata.account.coin);
        }

        [Fact]
        public void EnergyBallsFillTheirPlayersGaugeAndWeaponsExpire()
        {
            // Two gauges, one per player tag, sit at x 4 and x -4. The balls are expected to fly
            // to them.
            Obj("Gauge1P", tag: "weaponSlider").transform.position = new Vector3(4, 0, 0);
            Obj("Gauge2P", tag: "weaponSlider2P").transform.position = new Vector3(-4, 0, 0);
            // ball1 uses JoystickA and ball2 keeps the default controller, so both players'
            // energies get filled.
            var ball1 = Add<EnergyBall>("Ball");
            ball1.controller = JoyControl.JoystickA;
            var ball2 = Add<EnergyBall>("Ball");
            var shot = Add<WeaponInit>("Shot");
            shot.gameObject.AddComponent<destroyWeaponByTime>();
            // Without WeaponInit this object is expected to outlive the shot, which has both
            // components and is destroyed within the next 0.2 s.
            var bare = Add<destroyWeaponByTime>("Bare");
            // Half a second in, ball1 is expected to be still at the origin. Once both balls are
            // gone, each energy must be 10.
            EngineHost.Run(0.5f);
            Assert.Equal(Vector3.zero, ball1.transform.position);
            RunUntil(() => !ball1 && !ball2);
            Assert.Equal((10, 10), (GameManager.weaponEnergy1P, GameManager.weaponEnergy2P));
            Assert.True(shot);
            EngineHost.Run(0.2f);
            Assert.False(shot);
            Assert.True(bare);
        }

        [Theory]
        [InlineData(GameMode.INFINITE, 150, 20, "900")]
        [InlineData(GameMode.INFINITE, 49, 0, "900")]
        [InlineData(GameMode.INFINITE2P, 50, 10, "700")]
        [InlineData(GameMode.INFINITE2P, 149, 10, "700")]
        [InlineData(GameMode.LOCALFLGHT, 99, 10, "")]
        public void GameOverPaysCoinsByPointsAndShowsTheModesRecord(GameMode mode, int points, int coins, string record)
        {
            LoadSave();
            // Seeds challengeData by reflection through SaveData's private Exec: record 900 under
            // id 1 and 700 under id 2. The record label is expected to show 900 for INFINITE, 700
            // for INFINITE2P and nothing for LOCALFLGHT.
            typeof(SaveData).GetMethod("Exec", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Global.savedata, new object[] { "INSERT INTO challengeData (id, score) VALUES (1, @p0), (2, @p1)", new object[] { 900, 700 } });
            GameManager.gamemode = mode;
            var panel = Add<InfiniteGameOverPanel>("GameOver");
            panel.pointLabel = Add<UILabel>("Point");
            panel.coinLabel = Add<UILabel>("Coin");
            panel.roleAddLabel = Add<UILabel>("RoleAdd");
            panel.historyTotalPointLabel = Add<UILabel>("History");
            panel.iconNew = Obj("New");
            panel.iconNew.SetActive(false);
            // Worked rows: INFINITE pays 20 coins for 150 points and 0 for 49. INFINITE2P pays 10
            // for both 50 and 149, and LOCALFLGHT pays 10 for 99. The role bonus of 5 shows as
            // "5%" and iconNew is shown in every row.
            panel.SetValue(points, 0, 5, new List<IconCount>(), true);
            Assert.Equal(coins, Global.savedata.account.coin);
            Assert.Equal((points + "", coins + "", "5%", record), (panel.pointLabel.text, panel.coinLabel.text, panel.roleAddLabel.text, panel.historyTotalPointLabel.text));
            Assert.True(panel.iconNew.activeSelf);
        }

        [Fact]
        public void HudShowsProgressMissionsAndTimedTips()
        {
            LoadSave();
            var bar = Obj("Progress");
            bar.AddComponent<UISlider>();
            bar.AddComponent<UISprite>();
            var progress = bar.AddComponent<LevelProgress>();
            progress.bigCounts = new[] { Add<UISprite>("Boss1"), Add<UISprite>("Boss2") };
            var mission = Add<GameMissionUI>("Mission");
            mission.check = Add<UISprite>("Check");
            mission.check.gameObject.SetActive(false);
            mission.star = Obj("Star");
            var tip = Add<InfiniteTip>("Tip");
            tip.note = Add<UILabel>("Note");
            EngineHost.Frame();

            // Half progress must put the slider at 0.5. Level 10's info must place the two boss
            // marks at local x -13.125 and 11.25, compared to 3 decimal places.
            progress.setValue(0.5f);
            progress.SetBigPos(Global.localdb.getlevelInfo(10));
            Assert.Equal(0.5f, bar.GetComponent<UISlider>().value);
            Assert.Equal(-13.125f, progress.bigCounts[0].transform.localPosition.x, 3);
            Assert.Equal(11.25f, progress.bigCounts[1].transform.localPosition.x, 3);

            mission.complete();
            Assert.True(mission.check.gameObject.activeSelf && mission.star.activeSelf);
            // Incomplete is expected to disable the check sprite rather than hide its game object,
            // and to hide the star.
            mission.Incomplete();
            Assert.False(mission.check.enabled || mission.star.activeSelf);

            // A tip set to 1 second is still shown at 0.9 s and cleared by 1.1 s.
            tip.SetNote(1, "Boss!");
            EngineHost.Run(0.9f);
            Assert.Equal("Boss!", tip.note.text);
            EngineHost.Run(0.2f);
            Assert.Equal("", tip.note.text);
        }

        [Fact]
        public void HeadUiFollowsItsTargetThroughTheUiCamera()
        {
            Add<Camera>("Main").tag = "MainCamera";
            GameManager.uicamera = Add<Camera>("UICamera");
            // With a UI camera of size 1, a player head at local (10, 5) and a target at (5, 0),
            // the follow UI is expected at (2, 21, 0) and the talk UI at (1, 0, 0).
            GameManager.uicamera.orthographicSize = 1;
            var player = Obj("Player", tag: "Player");
            Obj("head", player).transform.localPosition = new Vector3(10, 5, 0);
            var follow = Add<FllowPlayerHeadUI>("Follow");
            var talk = Add<TalkInfoUI>("Talk");
            talk.talklabel = Add<UILabel>("Text", talk.gameObject);
            var target = Obj("Monster");
            target.transform.position = new Vector3(5, 0, 0);
            talk.SetValue(target.transform, "Hi");
            EngineHost.Frame();
            Assert.Equal(new Vector3(2, 21, 0), follow.transform.position);
            Assert.Equal(new Vector3(1, 0, 0), talk.transform.position);

            // Destroy only queues the target in the stub, so frames must run before it is gone.
            // After two frames the talk UI is expected to have been destroyed as well.
            Object.Destroy(target);
            EngineHost.Frame(2);
            Assert.False(talk);
        }

        [Theory]
        [InlineData(GameMode.INFINITE, 1, 30f, 3, false)]
        [InlineData(GameMode.INFINITE2P, 1, 30f, 3, true)]
        [InlineData(GameMode.LOCALFLGHT, 1, 80f, 3, true)]
        [InlineData(GameMode.AIFLGHT, 1, 80f, 3, false)]
        [InlineData(GameMode.TRY, 5, 30f, 1, false)]
        public void ReloadClearsTheRoundAndResetsByMode(GameMode mode, int level, float time, int role, bool twoPlayer)
        {
            // Every row starts from level 5, 30 s, role 3, ok set and 1P energy 9. INFINITE resets
            // to level 1 and keeps 30 s. The fight modes give 80 s, TRY keeps level 5 and sets
            // role 1, and every mode clears ok and the energy.
            GameManager.gamemode = mode;
            GameManager.currentLevel = 5;
            GameManager.totalGameTime = 30f;
            GameManager.nowRoleIDP1 = 3;
            GameManager.ok = true;
            GameManager.weaponEnergy1P = 9;
            GameManager.Reload();
            Assert.Equal((level, time, role, twoPlayer), (GameManager.currentLevel, GameManager.totalGameTime, GameManager.nowRoleIDP1, GameManager.is2pMode()));
            Assert.Equal((false, 0), (GameManager.ok, GameManager.weaponEnergy1P));
        }

        [Fact]
        public void AngleRoundAndWorldToUiAsCommented()
        {
            // The two vectors lie just below and just above the negative x axis. The angle comes
            // out as 2π - 0.02, measured the long way round rather than as 0.02. Round takes
            // halves upward: 2.5 gives 3 and -2.5 gives -2. MathF.Round's default,
            // round-half-to-even, would give 2 for 2.5.
            Assert.Equal(2 * Mathf.PI - 0.02f, GameManager.Angle(new Vector2(-1, -0.01f), new Vector2(-1, 0.01f)), 3);
            Assert.Equal((3, -2, 2), (GameManager.Round(2.5f), GameManager.Round(-2.5f), GameManager.Round(2.49f)));
            Assert.Equal(Vector3.zero, GameManager.WorldToUI(new Vector3(3, 4, 5)));
        }

        [Fact]
        public void KeyHelpersReadHeldKeysPressesAndAxes()
        {
            // Enter counts only in the frame a key goes down. After one frame it is false although
            // Return is still held. KeypadEnter and DPAD_CENTER count as enter too.
            EngineHost.Press(KeyCode.Return);
            Assert.True(GameManager.isKeyEnter());
            EngineHost.Frame();
            Assert.False(GameManager.isKeyEnter());
            EngineHost.Release(KeyCode.Return);
            EngineHost.Press(KeyCode.KeypadEnter);
            Assert.True(GameManager.isKeyEnter());
            EngineHost.Frame();
            Assert.False(GameManager.isKeyEnter());
            EngineHost.Press(GameManager.DPAD_CENTER);
            Assert.True(GameManager.isKeyEnter());

            // A positive "Axis 2" reads as up and a positive "Axis 6" as down. Each is zeroed
            // before the other is set, so only one reads true at a time.
            EngineHost.SetAxis("Axis 2", 0.5f);
            Assert.Equal((true, false), (GameManager.isKeyUp(), GameManager.isKeyDown()));
            EngineHost.SetAxis("Axis 2", 0);
            EngineHost.SetAxis("Axis 6", 0.5f);
            Assert.Equal((false, true), (GameManager.isKeyUp(), GameManager.isKeyDown()));

            EngineHost.Press(KeyCode.Escape);
            Assert.True(GameManager.isKeyEscape() && GameManager.InputGetKeyEvent(KeyCode.Escape));
            // On the cyberTV channel, InputGetKeyEvent for Escape is false while the key is held
            // and true after release, so it answers to the release instead of the press.
            SOLVOMEX.Instance.SOLVOMEXPlatformName = "cyberTV";
            Assert.False(GameManager.InputGetKeyEvent(KeyCode.Escape));
            EngineHost.Release(KeyCode.Escape);
            Assert.True(GameManager.InputGetKeyEvent(KeyCode.Escape));
        }

        [Theory]
        [InlineData("Cyber", null, "GdeGameTV", true, true)]
        [InlineData("tjlttv", null, "cyberTV", true, false)]
        [InlineData("other", "isLimitCost10", "HneGameTV", true, true)]
        [InlineData("other", "isLimitCost2", "SceGameTV", true, true)]
        [InlineData("other", null, "other", false, false)]
        public void PayLimitAndLocalGiftByChannel(string platform, string limit, string channel, bool limited, bool localGift)
        {
            Global.platformStr = platform;
            if (limit != null)
                typeof(GameManager).GetField(limit).SetValue(null, true);
            SOLVOMEX.Instance.SOLVOMEXPlatformName = channel;
            Assert.Equal((limited, localGift), (GameManager.isLimitPay(), GameManager.isLocalGift()));
        }

        [Fact]
        public void ProductIdsGrantOnEveryAskAndPriceInFen()
        {
            LoadSave();
            // Each ask of 0002 grants again: two asks leave 200 rmb. An unknown id gives "" and
            // price 0, and 0016 sets the role to 5.
            Assert.Equal("100个钻石(10元)", GameManager.GetItemByProID("0002"));
            GameManager.GetItemByProID("0002");
            Assert.Equal(200, Global.savedata.account.rmb);
            Assert.Equal("", GameManager.GetItemByProID("9999"));
            GameManager.GetItemByProID("0016");
            Assert.Equal(5, Global.savedata.account.role);

            Assert.Equal((400, 0), (GameManager.GetPriceByPropID("0001"), GameManager.GetPriceByPropID("9999")));
            Assert.Equal(2000, GameManager.GetPriceByPropID("0015"));
            // Closing totals expected after all the asks above: 50000 coins, 250 rmb and 5 of item
            // 3.
            Assert.Equal((50000, 250, 5), (Global.savedata.account.coin, Global.savedata.account.rmb, Global.savedata.SearchIteminBag(3).count));
        }
    }
}
