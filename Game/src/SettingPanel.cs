/*
 * Runs the cloud save settings screen, which shows one of four layouts. The layouts are unbound,
 * bound, network failure, and save bound on another device, and each has its own TV navigation
 * button list. Refresh picks the layout from the account and save id in Global.savedata; binding
 * goes through a login, CreateAccount and then UpdateSave. UpdateSave calls
 * ServerSaveData.UpdateSaveData and moves the screen to the bound, network or device layout
 * depending on the reply. The singleton instance outlives its scene object: Show(false) destroys
 * the object, and Init rebinds a new one.
 */
using UnityEngine;
using System.Collections.Generic;
using JalmeVan.Account.WXLogin;
using JalmeVan;
using LitJson;

public class SettingPanel : PanelBase
{
    private static SettingPanel _instance;
    /// <summary>
    /// Starts at -10 so the first press passes the 10 second throttle even at startup: 0 - (-10) =
    /// 10.
    /// </summary>
    int lastClickUpdateTime = -10;

    ControlUITV control;

    /// <summary>
    /// TV navigation lists for the layouts. btns0 is for unbound, btns1 is for bound and network
    /// failure, and btns2 is for the other-device layout.
    /// </summary>
    List<TVBtn> btns0 = new List<TVBtn>();
    List<TVBtn> btns1 = new List<TVBtn>();
    List<TVBtn> btns2 = new List<TVBtn>();

    public static SettingPanel GetInstance()
    {
        if (_instance == null)
        {
            _instance = new SettingPanel();
        }
        return _instance;
    }


    /// <summary>
    /// The lists are cleared first because the singleton survives Show(false) destroying the panel,
    /// so Init can run again for a new scene object. Init ends with Refresh to pick the first
    /// layout.
    /// </summary>
    public void Init(Transform t)
    {
        transform = t;
        control = t.GetComponent<ControlUITV>();
        t.FindChild("closebtn").GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate ()
        {
            Show(false);
        }));
        btns0.Clear();
        btns1.Clear();
        btns2.Clear();
        btns0.Add(t.FindChild("SetAccountBtn").GetComponent<TVBtn>());
        btns0.Add(t.FindChild("desBtn").GetComponent<TVBtn>());

        btns1.Add(t.FindChild("updateBtn").GetComponent<TVBtn>());
        btns1.Add(t.FindChild("desBtn").GetComponent<TVBtn>());

        btns2.Add(t.FindChild("findBackBtn").GetComponent<TVBtn>());

        t.FindChild("SetAccountBtn").GetComponent<UIButton>().onClick.Add(new EventDelegate(Login));
        t.FindChild("updateBtn").GetComponent<UIButton>().onClick.Add(new EventDelegate(UpdateBtn));
        t.FindChild("findBackBtn").GetComponent<UIButton>().onClick.Add(new EventDelegate(GetListBtn));
        t.FindChild("desBtn").GetComponent<UIButton>().onClick.Add(new EventDelegate(DesBtn));
        Refresh();
    }
    bool broken;
    void Update()
    {
    }
    /// <summary>
    /// Hides all eight children, then enables the set for index 0 to 3. Any other index leaves
    /// everything hidden. Layouts 2 and 3 also reuse the "error" panel and set its note text.
    /// </summary>
    void SetControllerState(string s,int index)
    {
        Transform setAccountbtn = transform.FindChild("SetAccountBtn");
        Transform desbtn = transform.FindChild("desBtn");
        Transform note1 = transform.FindChild("note1");
        Transform accountName = transform.FindChild("accountname");
        Transform saveTime = transform.FindChild("savetime");
        Transform updatebtn = transform.FindChild("updateBtn");
        Transform findBackbtn = transform.FindChild("findBackBtn");
        Transform notePanel = transform.FindChild("error");

        setAccountbtn.gameObject.SetActive(false);
        desbtn.gameObject.SetActive(false);
        note1.gameObject.SetActive(false);
        accountName.gameObject.SetActive(false);
        saveTime.gameObject.SetActive(false);
        updatebtn.gameObject.SetActive(false);
        findBackbtn.gameObject.SetActive(false);
        notePanel.gameObject.SetActive(false);
        switch (index)
        {
            case 0:
                setAccountbtn.gameObject.SetActive(true);
                desbtn.gameObject.SetActive(true);
                note1.gameObject.SetActive(true);
                break;
            case 1:
                accountName.gameObject.SetActive(true);
                saveTime.gameObject.SetActive(true);
                desbtn.gameObject.SetActive(true);
                updatebtn.gameObject.SetActive(true);
                break;
            case 2:
                accountName.gameObject.SetActive(true);
                saveTime.gameObject.SetActive(true);
                desbtn.gameObject.SetActive(true);
                updatebtn.gameObject.SetActive(true);
                notePanel.gameObject.SetActive(true);
                notePanel.FindChild("note2").GetComponent<UILabel>().text = "网络异常\n请查看网络连接状态";
                break;
            case 3:
                accountName.gameObject.SetActive(true);
                saveTime.gameObject.SetActive(true);
                findBackbtn.gameObject.SetActive(true);
                notePanel.gameObject.SetActive(true);
                notePanel.FindChild("note2").GetComponent<UILabel>().text = "此存档已在其他设备绑定\n无法继续使用存档功能";
                break;
        }
    }
    /// <summary>
    /// The screen counts as unbound when saveaccount is "0" or saveid is 0. When bound but
    /// gamearchiving has no ID yet, a silent upload fetches it; otherwise the stored last write
    /// time is shown.
    /// </summary>
    void Refresh()
    {
        
        if (Global.savedata.account.saveaccount == "0" || Global.savedata.account.saveid == 0)
        {
            SetControllerState("c1", 0);
            control.refreshButtonsTable(btns0.ToArray(),btns0.Count,btns0.Count, 0, 0, 0);
        }
        else
        {
            SetControllerState("c1", 1);
            control.refreshButtonsTable(btns1.ToArray(), btns1.Count, btns1.Count, 0, 0, 0);
            transform.FindChild("accountname").GetComponent<UILabel>().text = "账号ID：" + Global.savedata.account.saveaccount;
            // Placeholder text until RefreshLastWriteTime or an upload reply sets the real time.
            transform.FindChild("savetime").GetComponent<UILabel>().text = "???";
            if (ServerSaveData.GetInstance().gamearchiving.ID == 0)
                UpdateSave(false);
            else
                RefreshLastWriteTime(true);
        }
    }
    void DesBtn()
    {
        SettingDesPanel.GetInstance().Show(true);
    }

    /// <summary>
    /// Allows one upload per 10 seconds of real time. A press at 12.7 s stores 12, so the next one
    /// is accepted from 22.0 s, and presses before that get the too-fast notice.
    /// </summary>
    void UpdateBtn()
    {
        if (Time.realtimeSinceStartup - lastClickUpdateTime >= 10)
        {
            lastClickUpdateTime = (int)Time.realtimeSinceStartup;
            UpdateSave(true);
        }
        else
        {
            NoticeUI.GetInstance().Refresh("点太快拉，请稍后再试");
        }
    }

    /// <summary>
    /// Logs in and opens the save list for the resulting account id with a "wx_" prefix; in the
    /// Windows editor a fixed account is used instead. A cancelled login does nothing.
    /// </summary>
    public  void GetListBtn()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            SaveListPanel.GetInstance().Refresh("wx_16");
        }
        else
        {
            SOLVOMEX.Instance.ChangeWXLoginUUID();
            SOLVOMEX.Instance.StartWXLoginWithGUI(result =>
            {
                switch (result.Status)
                {
                    case EWXLoginResultStatus.Succeed:
                        SaveListPanel.GetInstance().Refresh("wx_" + result.wxAccountInfo.AccountID);
                        break;

                    case EWXLoginResultStatus.canceled:
                        break;

                    default:
                        Global.NoticeNoInternet("微信登录错误。result.Status:" + result.Status + "  =  " + (int)result.Status);
                        break;
                }
            });
        }
    }

    /// <summary>
    /// On success it formats gamearchiving.LastWriteTime and caches the text. Otherwise it shows
    /// the cached text, or hides the label when nothing has been cached yet.
    /// </summary>
    void RefreshLastWriteTime(bool success)
    {
        if (success)
        {
            transform.FindChild("savetime").GetComponent<UILabel>().enabled = true;
            System.DateTime time = ServerSaveData.GetInstance().gamearchiving.LastWriteTime;
            lastWriteTime = time.ToShortDateString() + " " + time.ToShortTimeString();

            transform.FindChild("savetime").GetComponent<UILabel>().text = "最后保存时间：" + lastWriteTime;
        }
        else if (lastWriteTime != null)
        {
            transform.FindChild("savetime").GetComponent<UILabel>().enabled = true;
            transform.FindChild("savetime").GetComponent<UILabel>().text = "最后保存时间：" + lastWriteTime;
        }
        else
        {
            transform.FindChild("savetime").GetComponent<UILabel>().enabled = false;
        }
    }
    string lastWriteTime;
    /// <summary>
    /// Shows the loading panel, because UpdateSaveData does not show it. shownotice is false for
    /// automatic uploads, so those report nothing on success or on server errors.
    /// </summary>
    void UpdateSave(bool shownotice)
    {
        HttpLoadingPanel.GetInstance().Show(true);
        ServerSaveData.GetInstance().UpdateSaveData(delegate (string result)
        {
            if (result.Equals("Error"))
            {
                NoInternetRefresh();
                Global.NoticeNoInternet();
            }
            else
            {
                JsonData json = JsonMapper.ToObject(result);
                if ((int)json["status"] == 0)
                {
                    // UpdateSaveData has already copied the reply into gamearchiving before this
                    // callback runs, so Refresh can show the new save time.
                    Refresh();
                    if(shownotice)
                    NoticeUI.GetInstance().Refresh("存档成功");
                }
                else
                {
                    // A device error switches to the other-device layout, keeps the cached time,
                    // and leaves only the find-back button in navigation.
                    if((int)json["status"] == (int)GameDataCloudRequestStatus.DeviceError)
                    {
                        RefreshLastWriteTime(false);
                        SetControllerState("c1", 3);
                        control.refreshButtonsTable(btns2.ToArray(), btns2.Count, 1, 0, 0, 0);
                    }
                    if(shownotice)
                    NoticeUI.GetInstance().Refresh(ServerSaveData.GetInstance().GetNoticeByStatus((int)json["status"]));
                }
            }
        });
    }
    /// <summary>
    /// Keeps btns1 so the update button stays reachable for a retry.
    /// </summary>
    void NoInternetRefresh()
    {
        Debug.Log("NoInternetRefresh");
        RefreshLastWriteTime(false);
        SetControllerState("c1", 2);
        control.refreshButtonsTable(btns1.ToArray(), btns1.Count, btns1.Count, 0, 0, 0);
    }

    /// <summary>
    /// Logs in, then binds the resulting account id with a "wx_" prefix; in the Windows editor it
    /// binds a fixed name directly. A cancelled login does nothing.
    /// </summary>
    void Login()
    {
        string accountname = "wx_16";
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            CreateAccount(accountname);
        }
        else
        {
            SOLVOMEX.Instance.ChangeWXLoginUUID();
            SOLVOMEX.Instance.StartWXLoginWithGUI(result =>
            {
                switch (result.Status)
                {
                    case EWXLoginResultStatus.Succeed:
                        accountname = "wx_" + result.wxAccountInfo.AccountID;
                        CreateAccount(accountname);
                        break;

                    case EWXLoginResultStatus.canceled:
                        break;

                    default:
                        NoticeUI.GetInstance().Refresh("登录发生错误" + ((int)result.Status));
                        break;
                }
            });
        }
    }

    /// <summary>
    /// The account must be stored in Global first, because AddSaveData reads it from there. On
    /// success the new archive's ID becomes the save id, and a silent UpdateSave uploads the real
    /// game data to the new record.
    /// </summary>
    void CreateAccount(string n)
    {
        Global.SetSaveAccount(n);
        ServerSaveData.GetInstance().AddSaveData(delegate (string result)
        {
            if (!result.Equals("Error"))
            {
                JsonData json = JsonMapper.ToObject(result);
                if ((int)json["status"] == 0)
                {
                    Debug.Log("新建存档结果" + json["data"].ToJson());
                    ServerSaveData.GetInstance().gamearchiving.ToGameArchiving(json["data"]);
                    Global.SetSaveID((int)ServerSaveData.GetInstance().gamearchiving.ID);
                    NoticeUI.GetInstance().Refresh("绑定成功！");
                    UpdateSave(false);
                }
                else
                {
                    NoticeUI.GetInstance().Refresh("绑定失败\n" + ServerSaveData.GetInstance().GetNoticeByStatus((int)json["status"]));
                }
            }
            else
            {
                Global.NoticeNoInternet();
            }
        });
    }

    /// <summary>
    /// Hiding returns TV control to MainMenu and destroys the panel object at once. A later use
    /// needs Init with a new transform.
    /// </summary>
    public override void Show(bool b)
    {
        base.Show(b);
        if (b)
            MainMenu.GetInstance().ChangeTVControl(this.transform.gameObject);
        else
        {
            MainMenu.GetInstance().ChangeTVControl(MainMenu.GetInstance().transform.gameObject);
            GameObject.DestroyImmediate(this.transform.gameObject);
        }
    }
}
