using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Microsoft.Data.Sqlite;

/// <summary>
/// The player's save (Global.savedata): the account and the pay strings are held in memory, the bags
/// are read from SQLite when asked, and every change is written through at once. Rows map to the
/// structs of Json.cs by column name, case ignored; a table or column the database lacks is skipped.
/// </summary>
public class SaveData
{
	// The bag tables and their row types, as GetAllSaveData writes them.
	internal static readonly Dictionary<string, Type> bags = new Dictionary<string, Type> {
		{ "weaponBag", typeof(weaponBag) }, { "itemBag", typeof(itemBag) }, { "roleBag", typeof(roleBag) },
		{ "petBag", typeof(petBag) }, { "mountBag", typeof(MountBag) }, { "levelData", typeof(leveldata) },
		{ "challengeData", typeof(challengedata) }, { "starRewardBag", typeof(starRewardinfo) },
	};

	public Account account;
	public List<paystrInfo> paystrList = new List<paystrInfo> ();
	private string connection;

	internal SaveData (string file)
	{
		connection = "Data Source=" + file + ";Pooling=False";
	}

	internal void Load ()
	{
		account = Rows<Account> ("SELECT * FROM Account").FirstOrDefault ();
		paystrList = Rows<paystrInfo> ("SELECT * FROM PayStrList");
	}

	#region SQLite
	internal void Exec (string sql, params object[] args)
	{
		Read (sql, args, null);
	}

	// Runs the SQL with args as @p0, @p1...; a missing table reads as no rows.
	private void Read (string sql, object[] args, Action<SqliteDataReader> read)
	{
		using (SqliteConnection c = new SqliteConnection (connection)) {
			c.Open ();
			SqliteCommand cmd = c.CreateCommand ();
			cmd.CommandText = sql;
			for (int i = 0; i < args.Length; i++)
				cmd.Parameters.AddWithValue ("@p" + i, args [i] ?? DBNull.Value);
			if (read == null) {
				cmd.ExecuteNonQuery ();
				return;
			}
			try {
				using (SqliteDataReader r = cmd.ExecuteReader ())
					read (r);
			} catch (SqliteException e) when (e.Message.Contains ("no such table")) {
			}
		}
	}

	internal List<object> Rows (Type type, string sql, params object[] args)
	{
		List<object> rows = new List<object> ();
		Read (sql, args, r => {
			while (r.Read ()) {
				object row = Activator.CreateInstance (type);
				for (int i = 0; i < r.FieldCount; i++)
					Set (row, r.GetName (i), r.GetValue (i));
				rows.Add (row);
			}
		});
		return rows;
	}

	internal List<T> Rows<T> (string sql, params object[] args)
	{
		return Rows (typeof(T), sql, args).Cast<T> ().ToList ();
	}

	// Column name -> the .NET type name of its declared type ("String" for TEXT, "Int64" for INTEGER).
	internal Dictionary<string, string> Columns (string table)
	{
		Dictionary<string, string> cols = new Dictionary<string, string> (StringComparer.OrdinalIgnoreCase);
		Read ("SELECT * FROM " + table + " LIMIT 0", new object[0], r => {
			for (int i = 0; i < r.FieldCount; i++)
				cols [r.GetName (i)] = r.GetFieldType (i).Name;
		});
		return cols;
	}

	private static FieldInfo Field (object row, string name)
	{
		return row.GetType ().GetField (name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
	}

	// Sets the field of that name (case ignored) from a database or JSON value; nulls and unknown names are skipped.
	internal static void Set (object row, string name, object value)
	{
		FieldInfo f = Field (row, name);
		if (f == null || value == null || value is DBNull)
			return;
		DateTime time;
		if (f.FieldType == typeof(DateTime)) {
			DateTime.TryParse (value.ToString (), out time);
			f.SetValue (row, time);
		} else {
			f.SetValue (row, Convert.ChangeType (value.ToString (), f.FieldType, CultureInfo.InvariantCulture));
		}
	}

	// Writes the row's fields into the table's columns of the same name: inserted (replacing the row with
	// the same key), or with update set into every row (the one-row Account table).
	internal void Put (string table, object row, bool update = false)
	{
		List<string> cols = Columns (table).Keys.Where (c => Field (row, c) != null).ToList ();
		object[] values = cols.Select (c => Field (row, c).GetValue (row)).ToArray ();
		string[] ps = cols.Select ((c, i) => "@p" + i).ToArray ();
		if (update)
			Exec ("UPDATE " + table + " SET " + string.Join (",", cols.Select ((c, i) => c + "=" + ps [i])), values);
		else
			Exec ("INSERT OR REPLACE INTO " + table + " (" + string.Join (",", cols) + ") VALUES (" + string.Join (",", ps) + ")", values);
	}

	internal void WriteAccount ()
	{
		Put ("Account", account, true);
	}

	private T Get<T> (string table, int id)
	{
		return Rows<T> ("SELECT * FROM " + table + " WHERE id=@p0", id).FirstOrDefault ();
	}
	#endregion

	public weaponBag getWeapon (int id)
	{
		return Get<weaponBag> ("weaponBag", id);
	}

	public void buyWeapon (int id)
	{
		Put ("weaponBag", new weaponBag (id, 1, Global.localdb.getWeaponInfo (id).bulletcount));
	}

	public void buyBullet (int id, int count)
	{
		weaponBag w = getWeapon (id);
		w.bulletNumber += count;
		Put ("weaponBag", w);
	}

	// An item never owned reads as the asked id with count 0.
	public itemBag SearchIteminBag (int id)
	{
		itemBag item = Get<itemBag> ("itemBag", id);
		item.id = id;
		return item;
	}

	public void RemoveItemInBag (int id, int count)
	{
		itemBag item = SearchIteminBag (id);
		item.count = Math.Max (0, item.count - count);
		Put ("itemBag", item);
	}

	// A challenge never played reads as the asked id with score 0.
	public challengedata getchallengedata (int id)
	{
		challengedata c = Get<challengedata> ("challengeData", id);
		c.id = id;
		return c;
	}

	// The level after the highest one recorded, from 1 up to 100.
	public int getLevellimit ()
	{
		return Math.Min (100, Rows<leveldata> ("SELECT * FROM levelData").Select (l => l.id + 1).DefaultIfEmpty (1).Max ());
	}

	public petBag getPet (int id)
	{
		return Get<petBag> ("petBag", id);
	}

	public void buyPet (int id)
	{
		Put ("petBag", new petBag { id = id });
	}

	public void usePet (int id)
	{
		account.pet = id;
		WriteAccount ();
	}

	public MountBag getMount (int id)
	{
		return Get<MountBag> ("mountBag", id);
	}

	public void buyMount (int id)
	{
		Put ("mountBag", new MountBag { id = id });
	}

	public void useMount (int id)
	{
		account.mount = id;
		WriteAccount ();
	}

	public void buyRole (int id)
	{
		Put ("roleBag", new roleBag { id = id, level = 1 });
	}

	public void useRole (int id)
	{
		account.role = id;
		WriteAccount ();
	}

	public void updateMoney (int coin, int rmb)
	{
		account.coin += coin;
		account.rmb += rmb;
		WriteAccount ();
	}

	public void AddPay (int yuan)
	{
		account.pay += yuan;
		WriteAccount ();
	}

	public void TakeReward (int itemId, int count)
	{
		if (itemId == Global.localdb.coinItem) {
			updateMoney (count, 0);
		} else if (itemId == Global.localdb.diamondItem) {
			updateMoney (0, count);
		} else {
			itemBag item = SearchIteminBag (itemId);
			item.count += count;
			Put ("itemBag", item);
		}
	}

	// Day 7 is followed by day 1 again.
	public void TakeDailyReward ()
	{
		account.dailyreward = account.dailyreward % 7 + 1;
		account.takerewardtime = DateTime.Now.ToString ();
		WriteAccount ();
	}

	public void TakeBigGift ()
	{
		foreach (string reward in Global.localdb.bigGift.Split (',')) {
			string[] idcount = reward.Split ('*');
			TakeReward (int.Parse (idcount [0]), int.Parse (idcount [1]));
		}
	}

	public void SetLeadFoolishID (int id)
	{
		account.leadfoolishid = id;
		WriteAccount ();
	}

	public void ShuffleRandomRewardIdToAccountListID ()
	{
		List<int> ids = Global.localdb.randomRewardList.Select (r => r.id).ToList ();
		for (int i = ids.Count - 1; i > 0; i--) {
			int j = UnityEngine.Random.Range (0, i + 1);
			int t = ids [i];
			ids [i] = ids [j];
			ids [j] = t;
		}
		account.randomrewardlistid = string.Join (",", ids);
		WriteAccount ();
	}

	public List<int> GetAccountRandomRewardIdList ()
	{
		return account.randomrewardlistid.Split (',').Select (int.Parse).ToList ();
	}

	// Replaces the first oldId in the list.
	public void UpdateRandomRewardId (int oldId, int newId)
	{
		List<int> ids = GetAccountRandomRewardIdList ();
		ids [ids.IndexOf (oldId)] = newId;
		account.randomrewardlistid = string.Join (",", ids);
		WriteAccount ();
	}
}
