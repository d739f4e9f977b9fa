/*
 * Holds the game's shared static state and helper routines that other scripts read and write
 * directly, such as run flags, scores, modes, selected roles and scene references. Init runs once
 * and fetches notices over HTTP, sorting them into two announcement lists; AnnounceList then picks
 * one of those lists by the saved account's pay value. Reload resets per-run fields according to
 * the current gamemode, so gamemode must be set before it is called. The bomb, vortex and freeze
 * helpers walk GameControl's monster, obstacle, balloon and weapon lists. The other helpers read
 * keys and axes, convert between world and UI coordinates, and map product ids to rewards and
 * prices.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ThinksquirrelSoftware.Utilities;
using JalmeVan.Pay;
using JalmeVan;
using LitJson;

public class GameManager
{

	public static int startTime;

	/// <summary>
	/// announceList gets only notices whose title ends with "#"; announceListPay gets those plus
	/// the ones ending with "￥".
	/// </summary>
	private static List<string> announceList = new List<string>();
	private static List<string> announceListPay = new List<string>();
	/// <summary>
	/// Returns the list object itself, so a caller that keeps the reference sees entries appear
	/// once the notice request answers.
	/// </summary>
	public static List<string> AnnounceList {
		get {
			if (Global.savedata.account.pay == 0 && !IsOldVersionPayPlayer ()) {
				return announceList;
			}
			return announceListPay;
		}
	}

	/// <summary>
	/// The flag is set before the request is sent, so a later call returns at once even if the
	/// first request never answers; nothing retries.
	/// </summary>
	private static bool isinit = false;
	public static void Init ()
	{
		if (isinit) {
			return;
		}
		isinit = true;

		// On the internal network platform and on the one named platform no request is made, and
		// both lists stay empty.
		if (!SOLVOMEX.Instance.IsInternalNetworkPlatform () && SOLVOMEX.Instance.SOLVOMEXPlatformName != "cyberTV") {
			testHttp.GetInstance ().GetNotice ((JsonData result) => {
				// Each data entry must carry string title and content fields. A title "A￥" adds
				// its content to the pay list only, a title "A#" adds it to both lists, and any
				// other ending drops the entry.
				for (int i = 0; i < result ["data"].Count; i++) {
					string content = (string)result ["data"] [i] ["content"];
					string title = (string)result ["data"] [i] ["title"];
					if (title.EndsWith ("￥")) {
						announceListPay.Add (content);
					} else if (title.EndsWith ("#")) {  
						announceListPay.Add (content);
						announceList.Add (content);
					}
				}
			});
		}
	}

	//是否是2组老玩家
	private static bool IsOldVersionPayPlayer ()
	{
		// Because this returns false unconditionally, AnnounceList's choice depends only on
		// account.pay being zero.
		return false;
	}

	public static bool StopReciving = false;

	public static bool openData = false;//等价于测试服务器数据的标记
	public static bool testMode = true;
	public static bool showFightTouchButtons = false;
	public static bool showDailyLogin = false;

	public static bool IsInternalNetworkPlatform = true;//是否是内网平台
	/// <summary>
	/// These four flags are read by isLimitPay; any one set makes that method return true.
	/// </summary>
	public static bool isLimitCost20 = false;
	public static bool isLimitCost15 = false;
	public static bool isLimitCost10 = false;
	public static bool isLimitCost2 = false;

	//控制显示控制全屏摇杆
	public static bool ShowJoystickP2Control = false;

	/// <summary>
	/// Direction and confirm flags that Reload clears all together.
	/// </summary>
	public static bool ok = false;
	public static bool left = false;
	public static bool right = false;
	public static bool up = false;
	public static bool down = false;
    public static string userIDLocal = string.Empty;
	public static string uuid = string.Empty;
    //以下用于判断是否是第一次登陆
    public static bool isFirst = false;
	public static bool unlocklevel = false;


	//试玩角色ID设为角色2
	//试玩ID 为2时  角色为 萌羊羊 武器为 射线枪   修改于2015年10月12日
	public static int tryroleid = 2;
	public static int tryWeaponID = 2;

	public static int currentLevel = 1;//当前的关卡
	public static int diffimprove = 0;//游戏难度

	public static int maxLevel = 0;//闯关模式最大记录

	public static bool deadeffectover = false;
	public static bool bossdeadeffectover = false;

	public static bool SpeedDown = false;//击中飞机 减速
	public static bool SpeedDownSmall = false;//ok键 飞机减速

	public static bool MusicOpen = true;//音效开关
	public static bool Burstmode = false;//爆发模式
	
	public static bool coinBuff = false;//金币boom加成开关
	public static float coinAddPercent = 0f;//boom吸收时的总金币结算百分比

	public static float scoreAddPercentP1 = 0f;//boom吸收时的总分数结算百分比
	public static float scoreAddPercentP2 = 0f;//boom吸收时的总分数结算百分比

	//用于试玩的时候 保存选择后的角色
	public static int nowRoleIDP1 = 1;
	public static int nowRoleIDP2 = 1;
	public static int nowWeaponID = 0;//用于试玩的时候 保存选择后的武器

    public static float totalGameTime = 80f;//双人模式的比赛时间

	public static int weaponEnergy1P = 0;//武器剩余能量1p
	public static int weaponEnergy2P = 0;//武器剩余能量2p

	public static int aiPlayerIntegral = 0;//由和flght_pvp_ai 提前传入过来 用于检测回合是否可以进行
	public static int pvpNetRank = 0;//网络积分
	public static int singleRank = 0;//当前的单人pvp积分
	public static int doubleRank = 0;//当前的双人pvp积分


	public static int pvpCurrentAIRank = 0;//pvp模式下对手的总积分
	public static int pvpCurrentScene = 0;//pvp模式下获得的场景
	public static int pvpCurrentRoleID = 1;//pvp模式下获得的本方角色ID


	public static bool isPvpNetBack = false;//debug  2015年12月8日
	public static int pvpNetWinNumber = 0;//debug  2015年12月8日

	public static GameMode gamemode;
	public static GameResult gameresult;
	public static FlghtGameResult flghtGameResult;
	public static BackToMainType backtype;
	public static GameProduce gameproduce;
	public static RoleState playerState;//boss战 玩家的人物状态
	public static RoleState playerState2p;//boss战 玩家的人物状态
	public static RoleState bossState;//boss战 boss的人物状态
	public static bool deadeffectover2p = false;//双人模式玩家死后要update动画

	public static int Sceneindex = 1;//特效开关
	public static MapType maptype;
	public static GameObject playerObj;
	public static GameObject playerObj2p;
	public static Camera uicamera;

	//飞机大战pvp模式需要的变量
	public static string pvpAINickName;
	public static string pvpAIspriteName;
	public static bool pvpChangeStance;

	/// <summary>
	/// isKeyEnter checks this key code alongside Return, KeypadEnter and two joystick buttons.
	/// </summary>
	public static KeyCode DPAD_CENTER = (KeyCode)10;//ok键的键值

	/// <summary>
	/// Clears flags, percentages, weapon energy, difficulty and the game result whatever the mode.
	/// It leaves maxLevel, ranks, role states and scene references untouched.
	/// </summary>
	public static void Reload ()
	{
		ok = left = right = down = up = false;//方向键 复位
		gameproduce = GameProduce.WAITTOSTART;//游戏各模块运行结束标记
        SpeedDown = SpeedDownSmall = false;
		deadeffectover = false;
		Burstmode = false;
		coinBuff = false;//金币加成
		coinAddPercent = 0f;//金币结算百分比
		scoreAddPercentP1 = scoreAddPercentP2 = 0f;//分数结算百分比
		bossdeadeffectover = false;
		diffimprove = 0;
		gameresult = GameResult.NONE;

		weaponEnergy1P = weaponEnergy2P = 0;

		// Both infinite modes restart at level 1. The local and AI fight modes also restore the
		// 80-second match time and clear the fight result.
		if (gamemode == GameMode.INFINITE || gamemode == GameMode.INFINITE2P) {
			currentLevel = 1;
		} else if (gamemode == GameMode.LOCALFLGHT || gamemode == GameMode.AIFLGHT) {
            totalGameTime = 80f;
			flghtGameResult = FlghtGameResult.NONE;
			currentLevel = 1;
		}
		// This is a separate check and not an else branch; TRY matches neither earlier branch and
		// resets both players' roles to 1.
		if (gamemode == GameMode.TRY) {
			nowRoleIDP1 = nowRoleIDP2 = 1;
		}
	}

	//计算向量的角度
	public static float Angle (Vector2 s, Vector2 e)
	{
		// The result is the raw difference of two atan2 angles in radians, so it can fall anywhere
		// in (-2π, 2π). It is not wrapped. For example, s=(−1,−0.01) and e=(−1,0.01) give about
		// 2π−0.02.
		float a = Mathf.Atan2 (s.y, s.x);
		float b = Mathf.Atan2 (e.y, e.x);
		return b - a;
	}

	//四舍五入的浮点运算
	public static int Round (float value)
	{
		// Pow(10, 0) is 1, so the result is floor(value + 0.5). For example, 2.5 gives 3, 2.4
		// gives 2, and -2.5 gives floor(-2.0) = -2.
		float decimalAfter = Mathf.Pow (10, 0);
		float rounded = value * decimalAfter + 0.5f;
		return Mathf.FloorToInt (rounded);
	}

	//爆炸效果
	public static void Boom (Vector3 boomPos, float range, int att, JoyControl controller)
	{
		CameraShake.Shake (4, new Vector3 (0.6f, 0.7f, 0), new Vector3 (0, 0, 0), 0.1f, 70, 0.2f, 0, true);
		EffectManager.initPref (EffectEnum.E_Bomb, boomPos);
		// Skips wolf05 monsters entirely. Door01 monsters are measured from their head position
		// and have no invincible check, while all others use transform position and must not be
		// invincible. Only monsters on the Move2, JUMP or ARRIVE paths are hit, and distances are
		// 2D, so z is ignored. Because this is a foreach, an Explose call that removed an item
		// from GameControl.monsters during the loop would make the enumeration throw.
		foreach (MonsterFather monster in GameControl.monsters) {
			//对炸弹免疫的ufo怪物
			if (monster && monster.monstername != MonsterName.monster_wolf05) {
				if (monster.monstername == MonsterName.monster_door01) {
					//炸弹打死botprefab_6的几个渗透过来的怪物
					if (Vector2.Distance (monster.head.position, boomPos) <= range) {
						if (monster.path == MovePath.Move2 || monster.path == MovePath.JUMP || monster.path == MovePath.ARRIVE)
							monster.Explose (att, controller);
					}
				} else if (Vector2.Distance (monster.transform.position, boomPos) <= range) {
					if (monster.path == MovePath.Move2 || monster.path == MovePath.JUMP || monster.path == MovePath.ARRIVE) {
						if (!monster.invincible)
							monster.Explose (att, controller);
					}	
				}
			}
		}
		// Walks backwards, so a LoseHp call that removes the current obstacle does not shift any
		// entry still to be visited.
		for (int i = GameControl.obstacles.Count - 1; i >= 0; i--) {
			if (Vector2.Distance (GameControl.obstacles [i].transform.position, boomPos) <= range) {
				GameControl.obstacles [i].LoseHp (att);
			}
		}

		// Destroyed balloons compare equal to null under Unity's object equality and are pruned
		// here while the others in range are shot.
		for (int i = GameControl.balloons.Count - 1; i >= 0; i--) {
			if (GameControl.balloons [i] == null) {
				GameControl.balloons.RemoveAt (i);
			} else {
				if (Vector2.Distance (GameControl.balloons [i].transform.position, boomPos) <= range) {
					GameControl.balloons [i].ShootBalloon (att, 2000, null, controller);
				}
			}
		}
	}
	//炸弹
	//爆炸效果
	public static void BigBoom (Vector3 boomPos, float range, int att)
	{
	}
	//爆炸效果
	//黑洞爆炸
	public static void VortexBig (Vector2 boomPos, JoyControl controller)
	{
		// Monsters tagged AirShip, door01 and boss_death are excluded. Of the rest, only those on
		// the Move2 or ARRIVE paths are drawn toward boomPos.
		EffectManager.initPref (EffectEnum.E_DarkHoleBig, boomPos);
		for (int i = GameControl.monsters.Count - 1; i >= 0; i--) {
			if (GameControl.monsters [i] != null) {
				if (GameControl.monsters [i].tag != "AirShip" && GameControl.monsters [i].monstername != MonsterName.monster_door01 && GameControl.monsters [i].monstername != MonsterName.boss_death) {
					if (GameControl.monsters [i].path == MovePath.Move2 || GameControl.monsters [i].path == MovePath.ARRIVE) {
						GameControl.monsters [i].Bigsorption (boomPos, controller);
					}
				} 
        	}
		}
		//能够吸收怪物子弹的关卡22后提前量终点线补丁
		for (int i = GameControl.monsterweapons.Count - 1; i >= 0; i--) {
			// Null weapons are removed in place; every remaining weapon takes 100000 damage,
			// regardless of its distance from boomPos.
			if (GameControl.monsterweapons [i] == null) {
				GameControl.monsterweapons.RemoveAt (i);
				continue;
			}
			{
				GameControl.monsterweapons [i].LoseHp (100000);
			}
		}
	}

	public static void FireRain (JoyControl control)
	{
		// The slow-down effect spawns at the origin. Each monster on the Move2 or JUMP path starts
		// its own Froze coroutine, so the coroutine runs on that monster's object.
		EffectManager.initPref (EffectEnum.E_SlowDown, Vector3.zero);
		foreach (MonsterFather monster in GameControl.monsters) {

			if (monster.path == MovePath.Move2 || monster.path == MovePath.JUMP)
				monster.StartCoroutine (monster.Froze (control));
		}
	}
	//追踪弹
	public static MonsterFather getmonsterTrace ()
	{
		// Returns the first untraced monster on the Move2 or JUMP path and marks it, so repeated
		// calls hand out different targets. It returns null once none is left, and nothing here
		// clears beenTraced.
		foreach (MonsterFather monster in GameControl.monsters) {
			if (monster.path == MovePath.Move2 || monster.path == MovePath.JUMP) {
				if (!monster.beenTraced) {
					monster.beenTraced = true;
					return monster;
				}
			}
		}
		return null;
	}

	public static void AddScorePercent (float percentValue, JoyControl joycontrol)
	{
		// Percentages accumulate per player until Reload zeroes them; a controller other than P1
		// or P2 is ignored.
		if (joycontrol == JoyControl.P1)
		    scoreAddPercentP1 += percentValue;
		else if (joycontrol == JoyControl.P2)
			scoreAddPercentP2 += percentValue;
	}

	public static void AddCoinPercent (float percentValue)
	{
		coinAddPercent += percentValue; 
	}

	public static bool is2pMode ()
	{
		// Only these two modes count as two-player; AIFLGHT and TRY return false.
		if (gamemode == GameMode.INFINITE2P || gamemode == GameMode.LOCALFLGHT) {
			return true;
		}
		return false;
	}

	//receve system key
	public static bool isKeyEnter ()
	{
       
        // Every confirm key fires only on the frame it is pressed.
        if (Input.GetKeyDown(KeyCode.Return)
             || Input.GetKeyDown(KeyCode.KeypadEnter)
            || Input.GetKeyDown(GameManager.DPAD_CENTER)
            || Input.GetKeyDown(KeyCode.JoystickButton0)
            || Input.GetKeyDown(KeyCode.JoystickButton1))
        {
			return true;
		}
		return false;
	}
	public static bool isKeyUp ()
	{
		// Uses GetKey and axis values, so it stays true on every frame the input is held, unlike
		// the press-only isKeyEnter. Axis 2 counts as up when above 0.1, while Axis 6 counts as up
		// only when below -0.2.
		if (Input.GetKey (KeyCode.UpArrow) || Input.GetAxisRaw ("Axis 2") > 0.1 || Input.GetAxis ("Axis 6") < -0.2f) {
			return true;
		}
		return false;
	}
	public static bool isKeyDown ()
	{
		if (Input.GetKey (KeyCode.DownArrow) || Input.GetAxisRaw ("Axis 2") < -0.1 || Input.GetAxis ("Axis 6") > 0.2f) {
			return true;
		}
		return false;
	}
	public static bool isKeyLeft ()
	{
		// Left is Axis 1 raw below -0.1 or Axis 5 below -0.2; isKeyRight mirrors both signs.
		if (Input.GetKey (KeyCode.LeftArrow) || Input.GetAxis ("Axis 5") < -0.2f || Input.GetAxisRaw ("Axis 1") < -0.1) {
			return true;
		}
		return false;
	}
	public static bool isKeyRight ()
	{
		if (Input.GetKey (KeyCode.RightArrow) || Input.GetAxis ("Axis 5") > 0.2f || Input.GetAxisRaw ("Axis 1") > 0.1) {
			return true;
		}
		return false;
	}
	public static bool isKeyEscape ()
	{
		// Fires only on the frame Escape or joystick button 3 goes down.
		if (Input.GetKeyDown (KeyCode.Escape)
			|| Input.GetKeyDown (KeyCode.JoystickButton3)) {
			return true;
		}
		return false;
	}

	//支付受限制的地区
	public static bool isLimitPay ()
	{
		// Returns true for the two listed platform strings or when any isLimitCost flag is set.
		if (Global.platformStr == "Cyber" || Global.platformStr == "tjlttv" || isLimitCost15 || isLimitCost20 ||isLimitCost2 || isLimitCost10)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Grants the reward to savedata as a side effect and returns the display name. The first
	/// updateMoney argument matches the coin counts in the names and the second the diamond counts.
	/// Role items buy the role and also equip it. An unknown id changes nothing and returns an
	/// empty string, as does "0015" after calling TakeBigGift.
	/// </summary>
	public static string GetItemByProID (string proid)
	{
		string itemName = string.Empty;
		switch (proid) {
		case "0100":
			itemName = "(1毛)测试";
			Global.savedata.updateMoney (0, 1);
			break;
		case "0001":
			itemName = "40个钻石(4元)";
			Global.savedata.updateMoney (0, 40);
			break;
		case "0002":
			itemName = "100个钻石(10元)";
			Global.savedata.updateMoney (0, 100);
			break;
		case "0003":
			itemName = "300个钻石(28元)";
			Global.savedata.updateMoney (0, 300);
			break;
		case "0004":
			itemName = "648个钻石(58元)";
			Global.savedata.updateMoney (0, 648);
			break;
		case "0005":
			itemName = "1688个钻石(128元)";
			Global.savedata.updateMoney (0, 1688);
			break;
		case "0006":
			itemName = "40000个金币(4元)";
			Global.savedata.updateMoney (40000, 0);
			break;
		case "0007":
			itemName = "100000个金币(10元)";
			Global.savedata.updateMoney (100000, 0);
			break;
		case "0008":
			itemName = "300000个金币(30元)";
			Global.savedata.updateMoney (300000, 0);
			break;
		case "0009":
			itemName = "648000个金币(58元)";
			Global.savedata.updateMoney (648000, 0);
			break;
		case "0010":
			itemName = "萌羊羊(5元)";
			Global.savedata.buyRole (2);
			Global.savedata.useRole (2);
			break;
		case "0011":
			itemName = "钢铁熊猫(10元)";
			Global.savedata.buyRole (3);
			Global.savedata.useRole (3);
			break;
		case "0012":
			itemName = "齐天猴王(15元)";
			Global.savedata.buyRole (4);
			Global.savedata.useRole (4);
			break;
		case "0013":
			itemName = "黄金神牛(30元)";
			Global.savedata.buyRole (5);
			Global.savedata.useRole (5);
			break;
		case "0014":
			itemName = "150个钻石加150000个金币(20元)";
			Global.savedata.updateMoney (150000, 150);
			break;
		case "0015":
			Global.savedata.TakeBigGift ();
			break;
		case "0016":
			// This pack buys roles 2 through 5 but equips only role 5.
			itemName = "英雄大礼包(58元)";
			Global.savedata.buyRole (2);
			Global.savedata.buyRole (3);
			Global.savedata.buyRole (4);
			Global.savedata.buyRole (5);
			Global.savedata.useRole (5);
			break;
		}
		return itemName;
	}

	/// <summary>
	/// Prices are a hundredth of the amounts in the item names; for example, "0001" is named 4 and
	/// priced 400. Unknown ids return 0. For "0015", this lookup also calls TakeBigGift, the same
	/// call GetItemByProID makes for that id.
	/// </summary>
	public static int GetPriceByPropID (string proid)
	{
		switch (proid) {
		case "0100":
			return 100;
		case "0001":
			return 400;
		case "0002":
			return 1000;
		case "0003":
			return 2800;
		case "0004":
			return 5800;
		case "0005":
			return 12800;
		case "0006":
			return 400;
		case "0007":
			return 1000;
		case "0008":
			return 3000;
		case "0009":
			return 5800;
		case "0010":
			return 500;
		case "0011":
			return 1000;
		case "0012":
			return 1500;
		case "0013":
			return 3000;
		case "0014":
			return 2000;
		case "0015":
			Global.savedata.TakeBigGift ();
			return 2000;
		case "0016":
			return 5800;
		default:
			return 0;
		}
	}

	public static void RecordPayStr (PayInfo payInfo, PayResultInfo payResult)
	{
		// Records an order only when order checking is on and the result carries a non-empty order
		// id; the entry is stored with hasSendMessage false.
		if (StartMenu.IsCheckOrder && !String.IsNullOrEmpty (payResult.OrderIDStr))
        {
			
            paystrInfo paradata=new paystrInfo();
            paradata.hasSendMessage=false;
            paradata.orderid=payResult.OrderIDStr;
            paradata.propid=payInfo.PropID;
            Debug.Log("记录订单号"+payResult.OrderIDStr);
            Global.InsertPayStr(paradata);
			
        }
	}


	//输入管理
	public static bool InputGetKeyEvent (KeyCode keycode)
	{
		{
			bool b = false;
			// On the one named platform a key registers on release, and elsewhere on press; either
			// way it is true for one frame only.
			if (SOLVOMEX.Instance.SOLVOMEXPlatformName == "cyberTV") {
				b = Input.GetKeyUp (keycode);
            }
            else
            {
                b = Input.GetKeyDown(keycode);
            }
            return b;
        }
    }

	//气球随机颜色
	public static Color RandomBalloonColor ()
	{
		// The integer overload's upper bound is exclusive, so only 0, 1 and 2 come back and the
		// default branch is never taken.
		switch (UnityEngine.Random.Range (0, 3)) {
		case 0:
			return Color.red;
		case 1:
			return Color.blue;
		case 2:
			return Color.yellow;
		default:
			return Color.white;
		}
	}


	public static bool isLocalGift ()
	{
		// True only for these six platform names.
		return SOLVOMEX.Instance.SOLVOMEXPlatformName == "HneGameTV"
			|| SOLVOMEX.Instance.SOLVOMEXPlatformName == "eGameINTV"
			|| SOLVOMEX.Instance.SOLVOMEXPlatformName == "HbeGameTV"
			|| SOLVOMEX.Instance.SOLVOMEXPlatformName == "SceGameTV"
			|| SOLVOMEX.Instance.SOLVOMEXPlatformName == "AheGameTV"
			|| SOLVOMEX.Instance.SOLVOMEXPlatformName == "GdeGameTV";
	}

	public static Vector3 WorldToUI (Vector3 point)
	{
		// Converts a world point to screen space with Camera.main, then to world space in the UI
		// camera with z set to 0. It returns the zero vector while uicamera is unassigned.
		if (uicamera) {
			Vector3 pos = Camera.main.WorldToScreenPoint (point);

			Vector3 uiPoint = uicamera.ScreenToWorldPoint (pos);
			uiPoint.z = 0;
			return uiPoint;
		}
		return Vector3.zero;
	}
	public static Vector3 UIToWorld (Vector3 point)
	{
		// The reverse of WorldToUI, but it reads UICamera.currentCamera rather than the uicamera
		// field, and it returns the zero vector when that camera is unset.
		if (UICamera.currentCamera) {
			Vector3 pos = UICamera.currentCamera.WorldToScreenPoint (point);
			Vector3 uiPoint = Camera.main.ScreenToWorldPoint (pos);
			uiPoint.z = 0;
			return uiPoint;
		}
		return Vector3.zero;
	}
}
