using UnityEngine;

/// <summary>
/// The main menu (the object named "MainMenu"): its panels and the remote, the coin and diamond
/// counts, the two-player game start, and the cloud save kept up to date after a purchase.
/// </summary>
public class MainMenu : ScreenControl
{
	private static MainMenu _instance;
	public GameObject rechargePanel, dailyRewardPanel, infinite2PReadyPanel;
	public ShopManager shopmanager;
	public UILabel coinLabel, jewelLabel;
	// Set by the first payment, which unlocks the cloud save.
	public bool noticeunlocksave;
	int readyLevel;

	public static MainMenu GetInstance()
	{
		return _instance;
	}

	void Awake()
	{
		_instance = this;
	}

	void Start()
	{
		ChangeTVControl(gameObject);
		GameManager.Init();
		UpdateAchievements();
	}

	void Update()
	{
		if (noticeunlocksave)
		{
			noticeunlocksave = false;
			Notice("首次充值成功，云存档已开启！");
		}
	}

	public void NoticePay(string n)
	{
		Notice(n);
	}

	public void UpdateAchievements()
	{
		if (coinLabel)
			coinLabel.text = Global.savedata.account.coin + string.Empty;
		if (jewelLabel)
			jewelLabel.text = Global.savedata.account.rmb + string.Empty;
	}

	public void CloseRechargePanel()
	{
		Close(rechargePanel, gameObject);
	}

	// The cloud-save settings, made from "UI/SettingPanel" each time: SettingPanel destroys it when closed.
	public void OpenSettingPanel()
	{
		GameObject panel = Instantiate(Resources.Load("UI/SettingPanel")) as GameObject;
		panel.name = "SettingPanel";
		panel.transform.SetParent(transform);
		SettingPanel.GetInstance().Init(panel.transform);
		SettingPanel.GetInstance().Show(true);
	}

	public void CloseDailyRewardPanel()
	{
		Close(dailyRewardPanel, gameObject);
	}

	// The ready panel's BarcodeCam shows the join code while it is open.
	public void OpenInfinite2PReadyPanel(int level)
	{
		readyLevel = level;
		BarcodeCam.isNeedShow = true;
		Open(infinite2PReadyPanel);
	}

	public void EnterGameNoHeart()
	{
		GameManager.gamemode = GameMode.INFINITE2P;
		GameManager.currentLevel = readyLevel;
		Global.LoadName = "normal01";
		Application.LoadLevel("Loading");
	}

	// A cloud save is bound once both are set (both start as 0).
	static bool SaveBound()
	{
		return Global.savedata.account.saveaccount != "0" && Global.savedata.account.saveid != 0;
	}

	public void RefreshSave(bool shownotice)
	{
		if (!SaveBound())
			return;
		ServerSaveData.GetInstance().RefreshSaveData(delegate (string result)
		{
			if (shownotice && result.Equals("Error"))
				Global.NoticeNoInternet();
		});
	}

	public void SaveGame()
	{
		if (!SaveBound())
			return;
		ServerSaveData.GetInstance().UpdateSaveData(delegate (string result)
		{
			Debug.Log("云存档上传结果" + result);
		});
	}
}
