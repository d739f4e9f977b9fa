/*
 * Wraps a cloud save service behind one lazily created shared instance. Each request method fills
 * a string dictionary with the game id, an account, a Unix timestamp in seconds and a token,
 * URL-encodes it with dicTostr and posts it through testHttp. GetMyToken builds the token by
 * sorting the characters of account + key + timestamp and taking a lowercase MD5 hex digest, so
 * the server can rebuild it from the same fields. The caller's Action gets the raw reply text: the
 * literal "Error" marks a transport failure, and any other reply is parsed as JSON whose integer
 * status is 0 on success. Successful update and refresh replies are copied into gamearchiving, and
 * the config reply fills conf; both are shared through GetInstance.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;
using System.Security.Cryptography;
using System.Text;

public class ServerSaveData
{

    /// <summary>
    /// Set to Time.realtimeSinceStartup each time UpdateSaveData gets a status 0 reply.
    /// </summary>
    private float timeRecord;


    /// <summary>
    /// Backing field for GetInstance; every caller shares this object and so shares gamearchiving
    /// and conf.
    /// </summary>
    private static ServerSaveData _instance;
    /// <summary>
    /// Archive requests append an action name to this base, for example "add", "list", "data" or
    /// "update".
    /// </summary>
    private string baseUrl = "http://cloudsave.example/archiving/";
    /// <summary>
    /// Only GetConfiguration posts to this base.
    /// </summary>
    private string configUrl = "http://cloudsave.example/app/";
    /// <summary>
    /// Only mixed into the token, never sent as a field of its own; the request field also named
    /// "key" carries a save id instead.
    /// </summary>
    private string key = "YOUR_CLOUD_SAVE_KEY";
    private string gameid = "YOUR_GAME_ID";

    /// <summary>
    /// Holds the last archive the server returned. RefreshSaveData and UpdateSaveData fill it, as
    /// does SettingPanel.CreateAccount, and SettingPanel reads its ID and LastWriteTime.
    /// </summary>
    public GameArchiving gamearchiving = new GameArchiving();
    /// <summary>
    /// Filled field by field from the config reply in GetConfiguration.
    /// </summary>
    public Configuration conf = new Configuration();

    public ServerSaveData()
    {

    }

    /// <summary>
    /// Creates the instance on first call and returns the same one after that.
    /// </summary>
    public static ServerSaveData GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ServerSaveData();
        }
        return _instance;
    }

    /// <summary>
    /// Creates a save record for the account and nickname held in Global.savedata. SettingPanel
    /// calls this only after Global.SetSaveAccount, so the account read here is the new one.
    /// </summary>
    public void AddSaveData(Action<string> resultAct)
    {
        string url = baseUrl + "add";
        Dictionary<string, string> obj = new Dictionary<string, string>();
        obj["gameid"] = gameid;
        obj["account"] = Global.savedata.account.saveaccount;
        obj["device"] = Global.deviceID;
        obj["name"] = Global.savedata.account.nickname;

        JsonData json = new JsonData();
        // Sends a newly created JsonData with nothing set. The record starts without game content,
        // and SettingPanel.CreateAccount follows a successful add with an update that uploads the
        // real data.
        obj["data"] = json.ToJson();
        long times = ConvertToTimestamp();
        obj["timestamp"] = times.ToString();
        // Builds the token from the same account value placed in the dictionary, so the server can
        // check it against the fields it receives.
        obj["token"] = GetMyToken(obj["account"] + key + times);
        string param = dicTostr(obj);

        HttpLoadingPanel.GetInstance().Show(true);
        // resultAct runs before the status check, so the caller sees every reply, including
        // "Error" and non-zero statuses, before any notice appears.
        testHttp.GetInstance().Post(url, param, delegate (string result)
        {
            resultAct(result);
            if (!result.Equals("Error")) 
            {
                JsonData json2 = JsonMapper.ToObject(result);
                // Any non-zero status is logged and turned into a user notice through
                // GetNoticeByStatus.
                if ((int)json2["status"] != 0)
                {
                    Debug.LogError("错误" + (int)json2["status"]);
                    NoticeUI.GetInstance().Refresh(GetNoticeByStatus((int)json2["status"]));
                }
            }
        });
    }

    /// <summary>
    /// Lists the saves of an explicitly given account rather than the bound one in Global, so a
    /// caller can list another account's saves.
    /// </summary>
    public void LoadList(string account,Action<string> resultAct)
    {
        string url = baseUrl + "list";
        Dictionary<string, string> obj = new Dictionary<string, string>();
        obj["gameid"] = gameid;
        obj["account"] = account;
        long times = ConvertToTimestamp();
        obj["timestamp"] = times.ToString();
        obj["token"] = GetMyToken(obj["account"] + key + times);
        string param = dicTostr(obj);

        HttpLoadingPanel.GetInstance().Show(true);
        testHttp.GetInstance().Post(url, param, delegate (string result)
        {
            resultAct(result);
            if (!result.Equals("Error"))
            {
                JsonData json = JsonMapper.ToObject(result);
                if ((int)json["status"] != 0)
                {
                    Debug.LogError("错误" + (int)json["status"]);
                    NoticeUI.GetInstance().Refresh(GetNoticeByStatus((int)json["status"]));
                }
            }
        });
    }

    /// <summary>
    /// Fetches one save chosen by the archive's own Account and ID, not by the bound account in
    /// Global; this device's id goes along with it.
    /// </summary>
    public void LoadSaveData(GameArchiving ga, Action<string> resultAct)
    {
        string url = baseUrl + "data";
        Dictionary<string, string> obj = new Dictionary<string, string>();
        obj["gameid"] = gameid;
        obj["account"] = ga.Account;
        obj["device"] = Global.deviceID;
        obj["key"] = ga.ID.ToString();
        long times = ConvertToTimestamp();
        obj["timestamp"] = times.ToString();
        obj["token"] = GetMyToken(obj["account"] + key + times);
        string param = dicTostr(obj);

        HttpLoadingPanel.GetInstance().Show(true);
        testHttp.GetInstance().Post(url, param, delegate (string result)
        {
            resultAct(result);
            if (!result.Equals("Error"))
            {
                JsonData json = JsonMapper.ToObject(result);
                if ((int)json["status"] != 0)
                {
                    Debug.LogError("错误" + (int)json["status"]);
                    NoticeUI.GetInstance().Refresh(GetNoticeByStatus((int)json["status"]));
                }
            }
        });
    }

    /// <summary>
    /// Posts the currently bound account and save id to the "mark" action. The reply is only handed
    /// to the caller, with a notice on a non-zero status.
    /// </summary>
    public void Mark(Action<string> resultAct)
    {
        string url = baseUrl + "mark";
        Dictionary<string, string> obj = new Dictionary<string, string>();
        obj["gameid"] = gameid;
        obj["account"] = Global.savedata.account.saveaccount;
        obj["device"] = Global.deviceID;
        obj["key"] = Global.savedata.account.saveid.ToString();
        long times = ConvertToTimestamp();
        obj["timestamp"] = times.ToString();
        obj["token"] = GetMyToken(obj["account"] + key + times);
        string param = dicTostr(obj);

        HttpLoadingPanel.GetInstance().Show(true);
        testHttp.GetInstance().Post(url, param, delegate (string result)
        {
            resultAct(result);
            if (!result.Equals("Error"))
            {
                JsonData json = JsonMapper.ToObject(result);
                if ((int)json["status"] != 0)
                {
                    Debug.LogError("错误" + (int)json["status"]);
                    NoticeUI.GetInstance().Refresh(GetNoticeByStatus((int)json["status"]));
                }
            }
        });
    }

    /// <summary>
    /// Asks the server for the bound save's current archive and copies it into gamearchiving on
    /// status 0.
    /// </summary>
    public void RefreshSaveData(Action<string> resultAct)
    {
        string url = baseUrl + "refresh";
        Dictionary<string, string> obj = new Dictionary<string, string>();
        obj["gameid"] = gameid;
        obj["account"] = Global.savedata.account.saveaccount;
        obj["device"] = Global.deviceID;
        obj["key"] = Global.savedata.account.saveid.ToString();
        long times = ConvertToTimestamp();
        obj["timestamp"] = times.ToString();
        obj["token"] = GetMyToken(obj["account"] + key + times);
        string param = dicTostr(obj);

        HttpLoadingPanel.GetInstance().Show(true);
        testHttp.GetInstance().Post(url, param, delegate (string result)
        {
            // resultAct runs before ToGameArchiving, so code inside the callback still sees the
            // previous contents of gamearchiving.
            resultAct(result);
            if (!result.Equals("Error"))
            {
                JsonData json = JsonMapper.ToObject(result);
                if ((int)json["status"] == 0)
                {
                    gamearchiving.ToGameArchiving(json["data"]);
                }
                else
                {
                    Debug.LogError("错误" + (int)json["status"]);
                    NoticeUI.GetInstance().Refresh(GetNoticeByStatus((int)json["status"]));
                }
            }
        });
    }

    /// <summary>
    /// Variant without a callback that posts to "remove". The reply is only logged, with a notice
    /// on a non-zero status.
    /// </summary>
    public void RemoveSaveData(long key, string account)
    {
        string url = baseUrl + "remove";
        Dictionary<string, string> obj = new Dictionary<string, string>();
        obj["gameid"] = gameid;
        obj["account"] = account;
        obj["key"] = key.ToString();
        long times = ConvertToTimestamp();
        obj["timestamp"] = times.ToString();
        // The parameter named key shadows the field, so this.key is needed to mix the token secret
        // rather than the save id into the token.
        obj["token"] = GetMyToken(obj["account"] + this.key + times);
        string param = dicTostr(obj);

        HttpLoadingPanel.GetInstance().Show(true);
        testHttp.GetInstance().Post(url, param, delegate (string result)
        {
            Debug.Log("删除存档结果" + result);
            if (!result.Equals("Error"))
            {
                JsonData json = JsonMapper.ToObject(result);
                if ((int)json["status"] != 0)
                {
                    Debug.LogError("错误" + (int)json["status"]);
                    NoticeUI.GetInstance().Refresh(GetNoticeByStatus((int)json["status"]));
                }
            }
        });
    }

    /// <summary>
    /// Uploads the full local save for the bound account and save id. Unlike the other requests it
    /// does not show the loading panel itself; SettingPanel.UpdateSave shows it before calling.
    /// </summary>
    public void UpdateSaveData(Action<string> resultAct)
    {
        Global.RefreshAutoSaveTime();
        string url = baseUrl + "update";
        Dictionary<string, string> obj = new Dictionary<string, string>();
        obj["gameid"] = gameid;
        obj["account"] = Global.savedata.account.saveaccount;
        obj["device"] = Global.deviceID;
        obj["key"] = Global.savedata.account.saveid.ToString();
        long times = ConvertToTimestamp();
        obj["timestamp"] = times.ToString();
        obj["token"] = GetMyToken(obj["account"] + key + times);

        // Added after the token is computed; the token covers only account, key and timestamp, not
        // this data.
        obj["data"] = Global.GetAllSaveData();
        string param = dicTostr(obj);

        testHttp.GetInstance().Post(url, param, delegate (string result)
        {
            if (!result.Equals("Error"))
            {
                JsonData json = JsonMapper.ToObject(result);
                if ((int)json["status"] == 0)
                {
                    // The archive copy and timeRecord change only on status 0. Other statuses and
                    // "Error" leave gamearchiving as it was.
                    timeRecord = Time.realtimeSinceStartup;
                    gamearchiving.ToGameArchiving(json["data"]);
                    Debug.Log("更新存档结果" + json.ToJson());
                }
            }
            // resultAct runs last here, so the callback already sees the updated gamearchiving,
            // which SettingPanel's Refresh relies on to show the new save time.
            resultAct(result);
        });
    }

    /// <summary>
    /// Posts to "delete" rather than "remove". A non-zero status is only logged, and no notice is
    /// shown.
    /// </summary>
    public void RemoveSaveData(Action<string> resultAct,long saveid,string account)
    {
        string url = baseUrl + "delete";
        Dictionary<string, string> obj = new Dictionary<string, string>();
        obj["gameid"] = gameid;
        obj["account"] = account;
        obj["key"] = saveid.ToString();
        long times = ConvertToTimestamp();
        obj["timestamp"] = times.ToString();
        obj["token"] = GetMyToken(obj["account"] + key + times);
        string param = dicTostr(obj);

        HttpLoadingPanel.GetInstance().Show(true);
        testHttp.GetInstance().Post(url, param, delegate (string result)
        {
            Debug.Log("删除存档结果" + result);
            resultAct(result);
            if (!result.Equals("Error"))
            {
                JsonData json = JsonMapper.ToObject(result);
                if ((int)json["status"] != 0)
                {
                    Debug.LogError("错误" + (int)json["status"]);
                }
            }
        });

    }

    /// <summary>
    /// Signs the request with the current bound account and adds newaccount as an extra field.
    /// Nothing local is switched here; the caller gets the raw reply.
    /// </summary>
    public void ChangeAccount(Action<string> resultAct,string newaccount)
    {
        string url = baseUrl + "changeaccount";
        Dictionary<string, string> obj = new Dictionary<string, string>();
        obj["gameid"] = gameid;
        obj["account"] = Global.savedata.account.saveaccount;
        obj["device"] = Global.deviceID;
        obj["key"] = Global.savedata.account.saveid.ToString();
        long times = ConvertToTimestamp();
        obj["timestamp"] = times.ToString();
        obj["token"] = GetMyToken(obj["account"] + key + times);
        obj["newaccount"] = newaccount;
        string param = dicTostr(obj);

        HttpLoadingPanel.GetInstance().Show(true);
        testHttp.GetInstance().Post(url, param, delegate (string result)
        {
            resultAct(result);
            if (!result.Equals("Error"))
            {
                JsonData json = JsonMapper.ToObject(result);
                if ((int)json["status"] == 0)
                {
                    Debug.Log("切换账号结果" + json.ToJson());
                }
                else
                {
                    Debug.LogError("错误" + (int)json["status"]);
                }
            }
        });
    }


    /// <summary>
    /// Loads the service limits into conf for the given account. resultAct is called at the end,
    /// after the fields are set.
    /// </summary>
    public void GetConfiguration(string account,Action<string> resultAct)
    {
        string url = configUrl + "config";
        Dictionary<string, string> obj = new Dictionary<string, string>();
        obj["gameid"] = gameid;
        obj["account"] = account;
        long times = ConvertToTimestamp();
        obj["timestamp"] = times.ToString();
        obj["token"] = GetMyToken(obj["account"] + key + times);
        string param = dicTostr(obj);

        HttpLoadingPanel.GetInstance().Show(true);
        testHttp.GetInstance().Post(url, param, delegate (string result)
        {
            if (!result.Equals("Error"))
            {
               
                JsonData json = JsonMapper.ToObject(result);
                if ((int)json["status"] == 0)
                {
                    // Each value is converted to text and parsed as int, so it works whether the
                    // JSON holds a number or a numeric string.
                    conf.TokenTimeoutSeconds = int.Parse(json["data"]["TokenTimeoutSeconds"].ToString());
                    conf.MaxArchivingLength = int.Parse(json["data"]["MaxArchivingLength"].ToString());
                    conf.SameDeviceAccessTimesThreshold = int.Parse(json["data"]["SameDeviceAccessTimesThreshold"].ToString());
                    conf.DifferentDeviceAccessTimesThreshold = int.Parse(json["data"]["DifferentDeviceAccessTimesThreshold"].ToString());
                    conf.MaxGetRankCount = int.Parse(json["data"]["MaxGetRankCount"].ToString());
                }
                else
                {
                    Debug.LogError("错误" + (int)json["status"]);
                }
            }
            resultAct(result);
        });
    }
    /// <summary>
    /// Maps a reply status to a notice text for the user. Any status not listed falls to the
    /// default, which appends the number, so 99 gives the unknown-error text followed by "99".
    /// </summary>
    public string GetNoticeByStatus(int status)
    {
        switch ((GameDataCloudRequestStatus)status)
        {
            case GameDataCloudRequestStatus.AccessTimesLimit:
                return "找回次数已达上限";
            case GameDataCloudRequestStatus.DeviceError:
                return "存档已在其他设备绑定，此设备无法继续存档";
            case GameDataCloudRequestStatus.EmptyParam:
                return "参数不可为空";
            case GameDataCloudRequestStatus.InternalError:
                return "服务器异常";
            case GameDataCloudRequestStatus.InvalidAction:
                return "无效的行为";
            case GameDataCloudRequestStatus.InvalidToken:
                return "无效的token";
            case GameDataCloudRequestStatus.TokenExpired:
                return "token已过期";
            default:
                return "未知错误" + status;
        }
    }
    /// <summary>
    /// Joins the pairs as key=value&amp;... with every value escaped by Uri.EscapeDataString, so
    /// {"gameid":"g","account":"a b"} becomes "gameid=g&amp;account=a%20b". Every caller adds at
    /// least gameid; with no entries str would be empty, and Remove(-1) would throw.
    /// </summary>
    private static string dicTostr(Dictionary<string, string> dic)
    {
        string str = string.Empty;
        foreach (KeyValuePair<string, string> kvp in dic)
        {
            str += kvp.Key + "=" + Uri.EscapeDataString(kvp.Value) + "&";
        }
        // Drops the trailing '&' left by the last pair.
        str = str.Remove(str.Length - 1);
        return str;
    }

    /// <summary>
    /// Sorting the characters makes the digest depend only on which characters appear, not their
    /// order, so "b2a" and "a2b" both hash "2ab".
    /// </summary>
    private static string GetMyToken(string str)
    {
        char[] arr = str.ToCharArray();
        Array.Sort(arr);
        string sortStr = new string(arr);
        byte[] data = Encoding.UTF8.GetBytes(sortStr);
        return Md5(data, 0, data.Length);
    }

    /// <summary>
    /// Hashes count bytes of data from offset with MD5 and writes each of the 16 result bytes as
    /// two lowercase hex digits, giving a 32-character string.
    /// </summary>
    private static string Md5(byte[] data, int offset, int count)
    {
        byte[] retVal;
        
        using (MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider())
        {
            
            retVal = md5Hasher.ComputeHash(data, offset, count);
        }
        StringBuilder sb = new StringBuilder(32);
        foreach (byte t in retVal)
        {
            sb.Append(t.ToString("x2"));
        }
        return sb.ToString();
    }

    /// <summary>
    /// Returns whole seconds since 1970-01-01 UTC. A tick is 100 ns, so 10,000,000 ticks make one
    /// second, and integer division drops the fraction: 15,000,000 ticks gives 1.
    /// </summary>
    private static long ConvertToTimestamp()
    {
        DateTime beginTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        long ticks = DateTime.Now.ToUniversalTime().Ticks - beginTime.Ticks;
        return ticks / 10000000l;
    }
}
