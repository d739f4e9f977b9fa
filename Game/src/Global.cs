using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using LitJson;

/// <summary>
/// Game-wide state: the channel, the device, the fixed data (localdb) and the save (savedata,
/// SaveData.db under persistendatapath). A new save database starts from StreamingAssets/SaveData.sql,
/// the first version's schema; StartMenu.CheckAddSaveDataInfo brings it up to date with the helpers here.
/// </summary>
public static class Global
{
	public static SaveData savedata;
	public static LocalDB localdb = new LocalDB ();
	public static NetSaveDate netsavedate = new NetSaveDate ();
	public static string platformStr;
	public static string platformID;
	public static string deviceID;
	public static string serialNum;
	public static string persistendatapath = Application.persistentDataPath;
	public static string lastLoadName;
	public static string LoadName;

	public static void InitLocalDB ()
	{
		localdb = JsonMapper.ToObject<LocalDB> (File.ReadAllText (Path.Combine (Application.streamingAssetsPath, "LocalData.json")));
	}

	public static void InitSaveData ()
	{
		Directory.CreateDirectory (persistendatapath);
		string file = Path.Combine (persistendatapath, "SaveData.db");
		bool isNew = !File.Exists (file);
		savedata = new SaveData (file);
		if (isNew)
			savedata.Exec (File.ReadAllText (Path.Combine (Application.streamingAssetsPath, "SaveData.sql")));
		savedata.Load ();
	}

	public static void Login ()
	{
		savedata.account.logintime = System.DateTime.Now.ToString ();
		savedata.WriteAccount ();
	}

	#region 订单
	public static void InsertPayStr (paystrInfo info)
	{
		savedata.paystrList.Add (info);
		savedata.Put ("PayStrList", info);
	}

	public static void DeletePayStr (string orderid)
	{
		savedata.paystrList.RemoveAll (p => p.orderid == orderid);
		savedata.Exec ("DELETE FROM PayStrList WHERE orderid=@p0", orderid);
	}

	// Marks an order as being checked; kept in memory only.
	public static void UpdatePayStatus (string orderid, bool hasSendMessage)
	{
		EditPayStr (orderid, p => { p.hasSendMessage = hasSendMessage; return p; });
	}

	// Adds to the order's count of failed checks.
	public static void UpdatePayStr (string orderid, int count)
	{
		EditPayStr (orderid, p => { p.count += count; return p; });
		savedata.Exec ("UPDATE PayStrList SET count=count+@p1 WHERE orderid=@p0", orderid, count);
	}

	private static void EditPayStr (string orderid, System.Func<paystrInfo, paystrInfo> edit)
	{
		for (int i = 0; i < savedata.paystrList.Count; i++)
			if (savedata.paystrList [i].orderid == orderid)
				savedata.paystrList [i] = edit (savedata.paystrList [i]);
	}
	#endregion

	#region 云存档
	public static void RefreshAutoSaveTime ()
	{
		savedata.account.autoSaveTime = System.DateTime.Now;
		savedata.WriteAccount ();
	}

	// {"account":{...},"weaponBag":[...],...}: the account and every bag, through the GetJson of Json.cs.
	public static string GetAllSaveData ()
	{
		List<string> parts = new List<string> { "\"account\":" + savedata.account.GetJson () };
		foreach (KeyValuePair<string, System.Type> bag in SaveData.bags) {
			IEnumerable<string> rows = savedata.Rows (bag.Value, "SELECT * FROM " + bag.Key).Select (r => (string)bag.Value.GetMethod ("GetJson").Invoke (r, null));
			parts.Add ("\"" + bag.Key + "\":[" + string.Join (",", rows) + "]");
		}
		return "{" + string.Join (",", parts) + "}";
	}

	// Writes a GetAllSaveData JSON into the local save. Account values the JSON lacks (cloud binding, pay) stay.
	public static void SetAllSaveData (string json)
	{
		JsonData data = JsonMapper.ToObject (json);
		object account = savedata.account;
		foreach (string key in data ["account"].Keys)
			SaveData.Set (account, key == "Diamond" ? "rmb" : key, data ["account"] [key]);
		savedata.account = (Account)account;
		savedata.WriteAccount ();
		foreach (KeyValuePair<string, System.Type> bag in SaveData.bags) {
			savedata.Exec ("DELETE FROM " + bag.Key);
			foreach (JsonData item in data [bag.Key]) {
				object row = System.Activator.CreateInstance (bag.Value);
				foreach (string key in item.Keys)
					SaveData.Set (row, key, item [key]);
				savedata.Put (bag.Key, row);
			}
		}
	}

	public static void SetSaveAccount (string account)
	{
		savedata.account.saveaccount = account;
		savedata.WriteAccount ();
	}

	public static void SetSaveID (int id)
	{
		savedata.account.saveid = id;
		savedata.WriteAccount ();
	}

	public static void SetUID (string uid)
	{
		savedata.account.UID = uid;
		savedata.WriteAccount ();
	}

	public static void NoticeNoInternet (string text = "网络异常，请检查网络连接")
	{
		NoticeUI.GetInstance ().Refresh (text);
	}
	#endregion

	#region 存档版本更新
	// With a type, it must be the .NET name of the column's type: "String" for TEXT, "Int64" for INTEGER.
	public static bool isContainsColumnInTheSaveData (string table, string column, string type = null)
	{
		string found;
		return savedata.Columns (table).TryGetValue (column, out found) && (type == null || found == type);
	}

	public static void CreatPetBagTable ()
	{
		savedata.Exec ("CREATE TABLE petBag (id INTEGER PRIMARY KEY, attlevel INTEGER, intervallevel INTEGER, hplevel INTEGER, critlevel INTEGER, deflevel INTEGER, coinlevel INTEGER, attpercentlevel INTEGER)");
	}

	public static void CreatMountBagTable ()
	{
		savedata.Exec ("CREATE TABLE mountBag (id INTEGER PRIMARY KEY, coinLevel INTEGER, scoreLevel INTEGER)");
	}

	public static void CreatstarRewardBagTable ()
	{
		savedata.Exec ("CREATE TABLE starRewardBag (chapterId INTEGER PRIMARY KEY, starnum INTEGER)");
	}

	public static void CreatePayStrListTable ()
	{
		savedata.Exec ("CREATE TABLE PayStrList (ID INTEGER PRIMARY KEY AUTOINCREMENT, orderid TEXT, propid TEXT, count INTEGER)");
	}

	// The save is reloaded so the account sees the new column.
	public static void CreatNewColumnToSaveData (string table, string column, string sqlType)
	{
		savedata.Exec ("ALTER TABLE " + table + " ADD COLUMN " + column + " " + sqlType);
		savedata.Load ();
	}

	// The column starts as 0 in every row (so a new SaveAccount reads "0": no cloud save).
	public static void CreatNewColumnToSaveData2 (string table, string column, string sqlType)
	{
		CreatNewColumnToSaveData (table, column, sqlType + " DEFAULT 0");
	}
	#endregion
}
