/*
 * Runs the start screen. Awake sets platform flags from the SDK's platform id and name, may
 * register an order-reconciliation callback, moves an Android save file from external to internal
 * storage, and loads local data once per process. Start creates the local user id, adds missing
 * save-data tables and columns, fetches announcements and picks which start buttons the TV
 * controller can navigate. Update watches keys while the no-save start button is focused and calls
 * GotoMain, which chooses the first battle or the main menu from tutorial progress. The static
 * IsCheckOrder and payinfoNow carry purchase state shared with other code.
 */
using UnityEngine;
using System.IO;
using JalmeVan;
using JalmeVan.Pay;
using LitJson;
using System;
using System.Collections.Generic;
using System.Text;


#pragma warning disable
/// <summary>
/// MonoBehaviour on the start-menu root. Awake stores it in _instance, so GetInstance returns the
/// most recently awakened copy, or null before any Awake.
/// </summary>
public class StartMenu : MonoBehaviour
{
    /// <summary>
    /// 登陆类型
    /// </summary>
    public enum LoginType
    {
        VISITOR = 0,
        PLATFORM = 1,
    }

    
    /// <summary>
    /// Read from the SDK in Awake and forced to true in the Windows editor; returnCheckOrder is
    /// registered only when it ends up true.
    /// </summary>
    public static bool IsCheckOrder = false;
    private UILabel startNoteLabel;
    public bool TESTMODE;

	[Header("手机版")]
	[SerializeField]public bool showFightTouchButtons;

    [SerializeField]
	[Header("单机前置收费没有充值功能版本")]
	public bool ShowPrepaidVersion;
    /// <summary>
    /// Starts at 10 so the first Update already passes the 0.5 s check. ChangeTVControl resets it
    /// to 0, so keys in the half second after a controller switch are ignored.
    /// </summary>
    float counting = 10;
    private GameObject noticeObj;
	public GameObject musicObj;
	public AudioClip startmenuClip;
	public TweenScale tween02;
	private float scrollCD;

	private string UUID;
	public GameObject ankeySprite;

	public GameObject rewardShowPanel;

	public GameObject name2Obj;

    public UIButton enterKeyBtn;
    /// <summary>
    /// The pending purchase. returnCheckOrder records it once against the returned order id, then
    /// replaces it with an empty PayInfo so a second callback finds no PropID and records nothing.
    /// </summary>
    public static JalmeVan.Pay.PayInfo payinfoNow = new JalmeVan.Pay.PayInfo();

	//存档按钮
	public Transform startBtn2;
	public Transform findBackBtn;

	//无存档的时候的开始游戏按钮
	public Transform startBtn3;

    public static List<string> startLoading = new List<string>();

    /// <summary>
    /// Sets isLimitCost20 to true as a default. The first switch maps the SDK id string to
    /// Global.platformID and platformStr, and unlisted ids leave both unchanged. The second switch
    /// runs afterwards on the platform name and overrides the cost flags. Example: id "102" with
    /// name "AheGameTV" ends with isLimitCost15 and isLimitCost10 true and isLimitCost20 false.
    /// </summary>
    void getPlatformID()
    {
        GameManager.isLimitCost20 = true;
        switch (SOLVOMEX.Instance.SOLVOMEXPlatformIDStr)
        {
            case "101":
                GameManager.isLimitCost20 = true;
                Global.platformStr = "egameINTV";
                break;
            case "102":
                GameManager.isLimitCost15 = true;
                GameManager.isLimitCost20 = false;
                Global.platformStr = "egameINTV";
                break;
            case "1":
                Global.platformID = "96";
                Global.platformStr = "ali";
                break;
            case "2":
                Global.platformID = "97";
                Global.platformStr = "mi";
                break;
            case "3":
                Global.platformID = "98";
                Global.platformStr = "le";
                break;
            case "4":
                Global.platformID = "102";
                Global.platformStr = "domy";
                break;
            case "5":
                Global.platformID = "100";
                Global.platformStr = "atet";
                break;
            case "6":
                Global.platformID = "93";
                Global.platformStr = "egame";
                break;
            case "7":
                Global.platformID = "103";
                Global.platformStr = "hisense";
                break;
            case "8":
                Global.platformID = "101";
                Global.platformStr = "coocaa";
                break;
            // Only platformID is set here, so platformStr keeps whatever value it already had.
            case "9":
                GameManager.isLimitCost20 = true;
                Global.platformID = "99";
                break;
            // This id also turns on the second-player joystick control flag.
            case "10":
                Global.platformID = "105";
                Global.platformStr = "Cyber";
                GameManager.ShowJoystickP2Control = true;
                break;
            case "11":
                Global.platformID = "104";
                Global.platformStr = "tencent";
                break;
            case "12":
                Global.platformID = "119";
                Global.platformStr = "topwaytv";
                break;
            case "13":
                Global.platformID = "107";
                Global.platformStr = "db";
                break;
            case "14":
                Global.platformID = "117";
                Global.platformStr = "the9";
                break;
            case "15":
                Global.platformID = "106";
                Global.platformStr = "sf";
                break;
            case "17":
                Global.platformID = "116";
                Global.platformStr = "liantongtv";
                break;
            case "18":
                Global.platformID = "113";
                Global.platformStr = "tjlttv";
                break;
            case "19":
                Global.platformID = "118";
                Global.platformStr = "andtv";
                break;
			case "21":
				Global.platformID = "109";
				Global.platformStr = "putao";
				break;
			case "22":
				Global.platformID = "108";
				Global.platformStr = "netctr";
				break;
			case "23":
				Global.platformID = "142";
				Global.platformStr = "a7poTV";
				break;
			case "24":
				Global.platformID = "120";
				Global.platformStr = "konkatv";
				break;
			case "25":
				Global.platformID = "";
				Global.platformStr = "shunwang";
				break;
			case "26":
				Global.platformID = "167";
				Global.platformStr = "qianxunTV";
				break;
			case "27":
				Global.platformID = "164";
				Global.platformStr = "qhtongfangTV";
				break;
			case "28":
				Global.platformID = "144";
				Global.platformStr = "bestTV";
				break;
			case "40":
				Global.platformID = "149";
				Global.platformStr = "tcltv";
				break;
			case "67":
				Global.platformID = "147";
				Global.platformStr = "dawantv";
				break;
			case "68":
				Global.platformID = "148";
				Global.platformStr = "hwtv";
				break;
		}

		// Runs after the id switch, so for these two names its flag and platformStr values win.
		switch (SOLVOMEX.Instance.SOLVOMEXPlatformName) {
		case "AheGameTV":
			GameManager.isLimitCost20 = false;
			GameManager.isLimitCost10 = true;
			Global.platformStr = "egameINTV";
			break;
			
		case "SceGameTV":
			GameManager.isLimitCost20 = false;
			GameManager.isLimitCost2 = true;
			Global.platformStr = "egameINTV";
			break;
		}
        
    }

    /// <summary>
    /// 补订单
    /// </summary>
    /// <param name="checkorder"></param>
    public void returnCheckOrder(string checkorder)
    {
        Debug.Log("gsdkpay returnCheckOrder:"+ checkorder);
        // A null or empty order id is ignored. A non-empty one is recorded only if payinfoNow has
        // a PropID, meaning a purchase is pending.
        if (!string.IsNullOrEmpty(checkorder))
        {
            JalmeVan.Pay.PayResultInfo payresult = new JalmeVan.Pay.PayResultInfo();
            payresult.OrderIDStr = checkorder;

            if (!string.IsNullOrEmpty(payinfoNow.PropID))
            {
                GameManager.RecordPayStr(payinfoNow, payresult);
                payinfoNow = new JalmeVan.Pay.PayInfo();
            }
        }
    }
    private static StartMenu _instance;
    public static StartMenu GetInstance()
    {
        return _instance;
    }

    void Awake()
	{
        _instance = this;
        // With TESTMODE on, the SDK is not initialised and getPlatformID is skipped, so Global
        // keeps its platform defaults.
        if (!TESTMODE)
        {
            SOLVOMEX.Instance.Initialize(null);
            getPlatformID();
            // 是否为内网平台
            GameManager.IsInternalNetworkPlatform = true;
            Debug.Log("SOLVOMEXPlatformName:" + SOLVOMEX.Instance.SOLVOMEXPlatformName);
            IsCheckOrder = SOLVOMEX.Instance.GetIsOpenCheckOrder();
            Debug.Log("SOLVOMEX.Instance.GetIsOpenCheckOrder() :: " + IsCheckOrder);
            if (IsCheckOrder)
            {
                Debug.Log("开启补单~~");
            }
            // In the Windows editor, check-order is forced on after the SDK value is logged, so
            // the callback is registered there too.
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                IsCheckOrder = true;
            }
            if (IsCheckOrder)
            {
                SOLVOMEX.Instance.SetReturnCheckOrder(returnCheckOrder);
            }
            
        }

        GameManager.testMode = TESTMODE;
		// Skipped for the "le" platform. Any exception from the Java calls or file operations is
		// caught and logged through NGUIDebug. The assignments after the failing step, such as
		// persistendatapath, serialNum and deviceID, are then not made.
		if (Global.platformStr != "le")
		{
			try
			{
				using AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				using AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); ;

				using AndroidJavaClass JavaObj = new AndroidJavaClass("com.daldemex.pigBro2.Storage") ;
                

                // The Java storage helper is passed the current activity and returns the external
                // and internal storage directories.
                string android_outsideDataPath = JavaObj.CallStatic<string>("GetExternalStoragePath",jo);
                string android_innerDataPath = JavaObj.CallStatic<string>("GetInternalStoragePath",jo);
                string saveData_outsideDataPath = Path.Combine(android_outsideDataPath, "SaveData.db");
                string saveData_innerDataPath = Path.Combine(android_innerDataPath, Global.platformStr == "le" ? "le/" : "SaveData.db");
                Debug.Log("通过安卓获取外部路径:" + saveData_outsideDataPath);
                Debug.Log("通过安卓获取内部路径:" + saveData_innerDataPath);
                Debug.Log("外部存档" + (File.Exists(saveData_outsideDataPath) ? "存在" : "不存在"));
                Debug.Log("内部存档" + (File.Exists(saveData_innerDataPath) ? "存在" : "不存在"));
                // Migration: the whole external save is read into memory. It is copied only if it
                // is non-empty and no internal save exists yet, and the external file is deleted
                // only after the copy. An existing internal save is never overwritten, and in that
                // case the external file stays where it is.
                if (File.Exists(saveData_outsideDataPath))//外部存档是否存在
                {
                    byte[] bytes;
                    using (FileStream stream = new FileStream(saveData_outsideDataPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        bytes = new byte[stream.Length];//定义一个和存档等大的数组 
                        stream.Read(bytes, 0, ((int)stream.Length));
                    }
                    if (bytes.Length > 0 && !File.Exists(saveData_innerDataPath))
                    {
                        Debug.Log("开始移动外部路径存档" + saveData_innerDataPath);
                        using (FileStream stream = new FileStream(saveData_innerDataPath, FileMode.Create, FileAccess.Write))
                        {
                            stream.Write(bytes, 0, bytes.Length);
                        }
                        Debug.Log("复制成功");
                        File.Delete(saveData_outsideDataPath);
                        Debug.Log("删除原来存档成功");
                    }

                }
                // Points save storage at the internal directory whether or not a migration
                // happened.
                Global.persistendatapath = android_innerDataPath;

                Global.serialNum = JavaObj.CallStatic<string>("GetSerialNum", jo);
                Global.deviceID = JavaObj.CallStatic<string>("GetAndroidID", jo);
			}
			catch (System.Exception ex)
			{
				NGUIDebug.Log("异常" + ex.ToString());
			}
		}


		GameManager.showFightTouchButtons = showFightTouchButtons;
        GameManager.showDailyLogin = ShowPrepaidVersion;

		Global.netsavedate.startmenu = this;
        UUID = SystemInfo.deviceUniqueIdentifier;
        GameManager.uuid = UUID;
        // Start timestamp for the session, converted by ServerUrl from the local clock.
        GameManager.startTime = ServerUrl.ConvertDateTimeInt(DateTime.Now);
		// Looks up the child path anyKeySprite/Label. This throws if either child is missing, and
		// Awake stops there.
		startNoteLabel = this.transform.FindChild("anyKeySprite").FindChild("Label").GetComponent<UILabel>();
		noticeObj = Resources.Load("Prefabs/UI/Note") as GameObject;
		// The prompt follows the touch-button setting: a key prompt for TV and keyboard builds, a
		// tap prompt for touch builds.
		if (!showFightTouchButtons)
		{
			startNoteLabel.text="按任意键开始游戏";
		}
		else
		{
			startNoteLabel.text = "轻触屏幕开始游戏";
		}
		Global.lastLoadName = Application.loadedLevelName;
        // An empty weapon list serves as the "not loaded yet" test. Local DB, save data, effects,
        // sounds and the music object are set up once, and returning to this scene with weapons
        // already loaded skips them, so no second music object is created.
        if (Global.localdb.weapons.Count == 0)
        {
			Global.InitLocalDB();
			Global.InitSaveData();
			EffectManager.LoadEffects();
			SoundsManager.LoadSounds();

			Instantiate(musicObj);
        }
        WriteDebugLog.Log("进入游戏");
    }

    /// <summary>
    /// Adds the stack trace only for non-Log entries, such as warnings, errors and exceptions.
    /// </summary>
    void HandleLog(string logString, string stackTrace, LogType type)
    {
        if (type!= LogType.Log)
        {
            WriteDebugLog.Log("[" + type.ToString() + "]:" + logString + "\r\n" + stackTrace);
        }
        else
        {
            WriteDebugLog.Log("[" + type.ToString() + "]:" + logString);
        }
    }

	/// <summary>
	/// Order matters: ChangeTVControl activates this object's controller first, and
	/// CheckAddSaveDataInfo patches the schema before savedata is read for the button choice. The
	/// button setters use control, so they must run after it is assigned.
	/// </summary>
	void Start()
	{
		ChangeTVControl(gameObject);

		CheckUID();

		if (GameManager.openData){
			DCAgent.setDebugMode(false);
			DCAgent.getInstance().initWithAppIdAndChannelId("YOUR_DC_APP_ID","MiTV");
			DCEvent.onEvent("进入游戏");
			DCEvent.onEvent("测试新JAR 11/25");
		}
		control = GetComponent<ControlUITV>();
		ankeySprite.SetActive(true);
        testHttp.GetInstance().Init();

		if (Global.platformStr == "andtv")
		{
			name2Obj.SetActive(false);
		}

		CheckAddSaveDataInfo ();

        AnnoucePanel.GetInstance().Init(transform.FindChild("AnnoucePanel"));

        GetAnnouceList();

        // The editor always shows the save buttons. Internal-network and cyberTV builds show only
        // the single start button and return early.
        if (Application.platform == RuntimePlatform.WindowsEditor) // pc 打开存档
        {
            SetHaveSaveBtn();
        }
        else {
            if (SOLVOMEX.Instance.IsInternalNetworkPlatform() || SOLVOMEX.Instance.SOLVOMEXPlatformName == "cyberTV")
            {
                SetNoSaveBtn();
                return;
            }
            if (Global.savedata.account.saveaccount == "0" || Global.savedata.account.saveid == 0)
            {
                //没有存档
                SetHaveSaveBtn();
            }
            else
            {
                //有存档
                SetNoSaveBtn();
            }
        }	
	}
		
    /// <summary>
    /// Skipped on internal-network and cyberTV builds. Otherwise it shows the loading panel and
    /// requests notices. Only entries whose title ends with '*' are kept, with the star removed, so
    /// "News*" becomes "News" and "News" is dropped. The panel is refreshed only if at least one
    /// entry matched.
    /// </summary>
    public void GetAnnouceList()
    {
        if (SOLVOMEX.Instance.IsInternalNetworkPlatform() || SOLVOMEX.Instance.SOLVOMEXPlatformName == "cyberTV")
        {
            return;
        }
        HttpLoadingPanel.GetInstance().Show(true);
        testHttp.GetInstance().GetNotice((JsonData result) =>
        {
            List<Annouce> annouceList = new List<Annouce>();
            for (int i = 0; i < result["data"].Count; i++)
            { 
                string content = (string)result["data"][i]["content"];
                string title = (string) result["data"][i]["title"];
                if (title.EndsWith("*"))
                {
                    Annouce annouce = new Annouce();
                    annouce.title = title.Remove(title.Length - 1);
                    annouce.content = content;
                    annouceList.Add(annouce);	
                }

            }
            if (annouceList.Count > 0)
            {
                AnnoucePanel.GetInstance().Refresh(annouceList);		
            }
        });
    } 
  
	/// <summary>
	/// Hides the press-any-key sprite, shows the save-start and find-back buttons, and hands both
	/// to the controller's button table.
	/// </summary>
	private void SetHaveSaveBtn()
	{
		ankeySprite.gameObject.SetActive(false);
        startBtn2.gameObject.SetActive(true);
		findBackBtn.gameObject.SetActive(true);


		List<TVBtn> li = new List<TVBtn>();
		li.Add(startBtn2.GetComponent<TVBtn>());
		li.Add(findBackBtn.GetComponent<TVBtn>());
		control.refreshButtonsTable(li.ToArray(),li.Count,li.Count,1,0,0);
	}


	/// <summary>
	/// Shows only startBtn3. This is the button Update watches to start the game.
	/// </summary>
	private void SetNoSaveBtn()
	{
		ankeySprite.gameObject.SetActive(true);
        startBtn2.gameObject.SetActive(false);
		findBackBtn.gameObject.SetActive(false);


		List<TVBtn> li = new List<TVBtn>();
		li.Add(startBtn3.GetComponent<TVBtn>());
		control.refreshButtonsTable(li.ToArray(),li.Count,li.Count,1,0,0);
	}

    void Update()
    {
        counting += Time.deltaTime;
        // Reacts only while the controller's current button is startBtn3 and at least 0.5 s has
        // passed since the last controller switch. cyberTV uses key-up for up, down and left and
        // key-down for the rest. Other platforms use key-down for everything except DPAD_CENTER,
        // which is key-up.
        if (counting > 0.5f&& control.nowBtn == startBtn3.GetComponent<TVBtn>())
        {
            if (SOLVOMEX.Instance.SOLVOMEXPlatformName == "cyberTV")
            {
                if (Input.GetKeyUp(KeyCode.UpArrow) ||
                   Input.GetKeyUp(KeyCode.DownArrow) ||
                   Input.GetKeyUp(KeyCode.LeftArrow) ||
                   Input.GetKeyDown(KeyCode.RightArrow) ||
                   Input.GetKeyDown(KeyCode.KeypadEnter) ||
                   Input.GetKeyDown(KeyCode.Return) ||
                    Input.GetKeyUp(GameManager.DPAD_CENTER) ||
                    Input.GetKeyUp(KeyCode.JoystickButton0) ||
                    Input.GetKeyUp(KeyCode.JoystickButton1)
                   )
                {
                    GotoMain();
                }
            }
            else
            {
                if (Input.GetKeyDown(KeyCode.UpArrow) ||
                   Input.GetKeyDown(KeyCode.DownArrow) ||
                   Input.GetKeyDown(KeyCode.LeftArrow) ||
                   Input.GetKeyDown(KeyCode.RightArrow) ||
                   Input.GetKeyDown(KeyCode.KeypadEnter) ||
                   Input.GetKeyDown(KeyCode.Return) ||
                   Input.GetKeyUp(GameManager.DPAD_CENTER) ||
                   Input.GetKeyDown(KeyCode.JoystickButton0) ||
                   Input.GetKeyDown(KeyCode.JoystickButton1)
                   )
                {
                    GotoMain();
                }
            }
		}
    }

	/// <summary>
	/// Logs in and always loads the main menu through the Loading scene, with no tutorial check.
	/// </summary>
	public void quickgo()
    {
        Global.Login();
        Global.LoadName = "MainMenu";
        Application.LoadLevel("Loading");
	}

    /// <summary>
    /// A leadfoolishid of 2 or less sends the player to level normal01 with currentLevel 0 and
    /// resets the id to 0. A value of 3 or more goes to MainMenu. In both cases LoadName is set
    /// before the Loading scene is loaded.
    /// </summary>
    public void GotoMain()
    {
        Global.Login();
        if (Global.savedata.account.leadfoolishid <= 2)
        {
            Debug.Log("准备进入战斗界面");
            Global.LoadName = "normal01";
            GameManager.currentLevel = 0;
            
            Global.savedata.SetLeadFoolishID(0);
        }
        else { 
            WriteDebugLog.debuglog("准备进入主界面");
            Global.LoadName = "MainMenu";
        }

		Application.LoadLevel("Loading");
    }

    public void FindBack()
    {
        SettingPanel.GetInstance().GetListBtn();
    }

    /// <summary>
    /// Instantiates the Note prefab loaded in Awake and parents it under this menu, so Awake must
    /// have run first.
    /// </summary>
    public void Notice(string n)
    {
        GameObject note = Instantiate(noticeObj) as GameObject;
        note.transform.parent = this.transform;
        note.GetComponent<Notice>().setNote(n);

    }

	/// <summary>
	/// If the platform has its own exit flow, the SDK decides, and OnAppExiting runs only when it
	/// reports exit. Application.Quit is called only in the other branch.
	/// </summary>
	public void QuitGame(){
		if (SOLVOMEX.Instance.hasPlatformExitGame ())
		{
			SOLVOMEX.Instance.platformExitGame((bool exit)=>{
				if(exit)
				{
					SOLVOMEX.Instance.OnAppExiting();
				}
			});

		}
		else
		{
			SOLVOMEX.Instance.OnAppExiting();
			Application.Quit();
		}

	}
	/// <summary>
	/// Creates the id only when the stored string is empty. Every '-' in a new GUID becomes one
	/// random letter a to z (Range 97 to 123 excludes 123), then the string is cut to 16
	/// characters. Example: "3f2504e0-4f89-11d3-..." becomes "3f2504e0k4f89k11". On that first run
	/// the reward panel opens only for touch builds with SDK id "999".
	/// </summary>
	void  CheckUID()
	{
		if (PlayerPrefs.GetString("UserIDNEW",string.Empty) == string.Empty)
		{
			string str = Guid.NewGuid().ToString()+string.Empty;
			str = str.Replace('-', (char)UnityEngine.Random.Range(97, 123));
			str=str.Remove(16);
			PlayerPrefs.SetString("UserIDNEW", str);

			if (GameManager.showFightTouchButtons&& SOLVOMEX.Instance.SOLVOMEXPlatformIDStr == "999")
			{
                rewardShowPanel.SetActive (true);
			}
		}
        GameManager.userIDLocal = PlayerPrefs.GetString("UserIDNEW", string.Empty);
	}

	/// <summary>
	/// Handler for the first-run reward panel: grants money, role 2 and a reshuffled reward list,
	/// then hides the panel, plays a sound and shows a notice.
	/// </summary>
	public void TakeRweardBtn()
	{
		Global.savedata.updateMoney(0,100);
		Global.savedata.buyRole(2);
        Global.savedata.ShuffleRandomRewardIdToAccountListID();
        rewardShowPanel.SetActive (false);
		AudioSource.PlayClipAtPoint(SoundsManager.getByName(SoundsEnum.propblood), transform.position);
		Notice ("领取成功");
	}
	private string log = string.Empty;
	void OnGUI()
	{
	}

	/// <summary>
	/// 用于版本更新遗漏的SQL语句设置
	/// </summary>
	private void CheckAddSaveDataInfo()
	{
		// Each check looks for a column and creates the table or column only when it is missing,
		// so repeat starts change nothing. Tables and columns are created before getPet and
		// getMount read them. A new UID column is filled with "0". AutoSaveTime alone gates the
		// creation of three columns.
		if(!Global.isContainsColumnInTheSaveData("petBag","id"))
		{
			Global.CreatPetBagTable ();
		}
		if(!Global.isContainsColumnInTheSaveData("mountBag","id"))
		{
			Global.CreatMountBagTable ();
		} 
		if(!Global.isContainsColumnInTheSaveData("Account","Mount"))
		{
			Global.CreatNewColumnToSaveData ("Account", "Mount", "INTEGER");
		}
		if(!Global.isContainsColumnInTheSaveData("starRewardBag","chapterId"))
		{
			Global.CreatstarRewardBagTable();
		}
		if (!Global.isContainsColumnInTheSaveData ("PayStrList", "ID")) {
			Global.CreatePayStrListTable ();
		}
		if (!Global.isContainsColumnInTheSaveData ("Account", "Pet")) {
			Global.CreatNewColumnToSaveData ("Account", "Pet", "INTEGER");
		}
		if(!Global.isContainsColumnInTheSaveData("Account", "UID", "String"))
		{
			Global.CreatNewColumnToSaveData ("Account", "UID", "TEXT");
			Global.SetUID ("0");
			Debug.Log ("UID列添加成功");
		}

		// Grants and equips pet 1 when the save does not have it, then swaps one coin reward for a
		// pet reward.
		if (Global.savedata.getPet(1).id == 0)
		{
			Global.savedata.buyPet (1);
			Global.savedata.usePet (1);
			AddPetRewardInfoToAccounRewardListID ();
		}
		// Grants and equips mount 1 when the save does not have it.
		if (Global.savedata.getMount(1).id == 0)
		{
			Global.savedata.buyMount (1);
			Global.savedata.useMount (1);
		}
		if(!Global.isContainsColumnInTheSaveData("Account", "AutoSaveTime"))
		{
			Global.CreatNewColumnToSaveData2 ("Account", "AutoSaveTime", "TEXT");
			Global.CreatNewColumnToSaveData2("Account", "SaveID", "INTEGER");
			Global.CreatNewColumnToSaveData2("Account", "SaveAccount", "TEXT");
		}
		if (!Global.isContainsColumnInTheSaveData("Account", "Pay"))
		{
			Global.CreatNewColumnToSaveData2 ("Account", "Pay", "INTEGER");
		}
	}

	/// <summary>
	/// For the first PET reward in local-DB order, finds the first account reward that is a COIN
	/// reward of 7500 and replaces its id with the pet's, then returns, so at most one entry
	/// changes. With no such coin entry, nothing changes.
	/// </summary>
	void AddPetRewardInfoToAccounRewardListID()
	{
		List<int> accountRewardIdList = Global.savedata.GetAccountRandomRewardIdList ();
		foreach (RandomReward ra in Global.localdb.randomRewardList)
		{
			if (ra.type == RandomRewardType.PET)
			{
				for (int i = 0;i < accountRewardIdList.Count; i++)
				{
					RandomReward accountReward = Global.localdb.GetRandomRewardById(accountRewardIdList[i]);
					if(accountReward.type == RandomRewardType.COIN && accountReward.coinCount == 7500)
					{
						Global.savedata.UpdateRandomRewardId (accountReward.id,ra.id);
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// Passing null disables the active controller and re-enables the previous one. lastcontrolTV
	/// is not updated then, so a second null call stays on the same controller. An object with a
	/// ControlUITV becomes active, the old one is remembered and disabled, and counting is reset.
	/// Objects without one are ignored.
	/// </summary>
	public void ChangeTVControl(GameObject next)
	{
		if(next == null)
		{
			controlTV.enabled = false;
			controlTV=lastcontrolTV;
			controlTV.enabled = true;
		}
		else if(next.GetComponent<ControlUITV>())
		{
			counting = 0;
			lastcontrolTV=controlTV;
			if(controlTV)
			{
				controlTV.enabled = false;
			}	
			controlTV=next.GetComponent<ControlUITV>();
			controlTV.enabled = true;
		}
	}
	#region 控制Control
	/// <summary>
	/// This object's own controller, fetched in Start. Update and the button setters use it, while
	/// controlTV tracks whichever controller is currently active.
	/// </summary>
	ControlUITV control;
	public ControlUITV controlTV;
	public ControlUITV lastcontrolTV;
	#endregion

}
#pragma warning restore
