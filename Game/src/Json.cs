/*
 * Plain save-data structs for a player account and its items, levels, achievements and payments.
 * Each struct except one can turn itself into a flat JSON object string through LitJson. Every
 * GetJson builds a fresh JsonData, assigns one key per field so it becomes a JSON object, and
 * returns the text from ToJson. Nothing is shared between the structs, and no call order is
 * needed. The key names define the text format, so renaming a key changes what readers of that
 * text find. RandomInterval has no serialization and only tests whether a value falls in a
 * half-open integer range.
 */
using UnityEngine;
using LitJson;

public struct Account
{
	public int coin;
	public int rmb;
	public string weapon;
	public int role;
	public int pet;
	public int mount;
	public string dailymission;
	public string logintime;
	public int dailyreward;
	public int vip;
	public string takerewardtime;
	public int heart;
	public string lastheartusetime;
	public int infinitecount;
	public int infinitecount2p;
	public int pvpnetcount;
	public int accountversion;
	public int leadfoolishid;
	public string nickname;
	public string spriteName;
	public string unlockweapon;
	public string shiplevel;
	public string lastfreerandomtime;
	public string randomrewardlistid;
	public string UID;
	public int saveid;
	public string saveaccount;
	public System.DateTime autoSaveTime;

	public int pay;

	/// <summary>
	/// Most keys match their field names, but coin is written as "Coin" and rmb as "Diamond", so
	/// readers of this text must use those keys. spriteName, saveid, saveaccount, autoSaveTime and
	/// pay are not written by this method.
	/// </summary>
	public string GetJson()
	{
		JsonData d = new JsonData();
		d["Coin"] = coin;
		d["Diamond"] = rmb;
		d["weapon"] = weapon;
		d["role"] = role;
		d["dailymission"] = dailymission;
		d["logintime"] = logintime;
		d["dailyreward"] = dailyreward;
		d["vip"] = vip;
		d["takerewardtime"] = takerewardtime;
		d["heart"] = heart;
		d["lastheartusetime"] = lastheartusetime;
		d["infinitecount"] = infinitecount;
		d["infinitecount2p"] = infinitecount2p;
		d["pvpnetcount"] = pvpnetcount;
		d["accountversion"] = accountversion;
		d["leadfoolishid"] = leadfoolishid;
		d["nickname"] = nickname;
		d["unlockweapon"] = unlockweapon;
		d["shiplevel"] = shiplevel;
		d["lastfreerandomtime"] = lastfreerandomtime;
		d["randomrewardlistid"] = randomrewardlistid;
		d["UID"] = UID;
		d["mount"] = mount;
		d["pet"] = pet;
		return d.ToJson ();
	}
}


public struct weaponBag
{
	public int id;
	public int level;
	public int bulletNumber;
	/// <summary>
	/// Sets all three fields at once; a struct built with the default constructor has all three at
	/// zero.
	/// </summary>
	public weaponBag (int i, int l, int b)
	{
		id = i;
		level = l;
		bulletNumber = b;
	}

	public string GetJson(){
		JsonData d = new JsonData();
		d["id"] = id;
		d["level"] = level;
		d["bulletNumber"] = bulletNumber;
		return d.ToJson ();
	}
}

public struct itemBag
{
	public int id;
	public int count;

	public string GetJson(){
		JsonData d = new JsonData();
		d["id"] = id;
		d["count"] = count;
		return d.ToJson ();
	}
}

public struct roleBag
{
	public int id;
	public int level;

	public string GetJson(){
		JsonData d = new JsonData();
		d["id"] = id;
		d["level"] = level;
		return d.ToJson ();
	}
}

public struct petBag{
	public int id;
	public int attlevel;
	public int intervallevel;
	public int hplevel;
	public int critlevel;
	public int deflevel;
	public int coinlevel;
	public int attpercentlevel;

	public string GetJson(){
		JsonData d = new JsonData();
		d["id"] = id;
		d["attlevel"] = attlevel;
		d["intervallevel"] = intervallevel;
		d["hplevel"] = hplevel;
		d["critlevel"] = critlevel;
		d["deflevel"] = deflevel;
		d["coinlevel"] = coinlevel;
		d["attpercentlevel"] = attpercentlevel;
		return d.ToJson ();
	}
}

//add for mount data structure
public struct MountBag{
    public int id;
    public int coinLevel;
    public int scoreLevel;
    public string GetJson()
    {
        JsonData d = new JsonData();
        d["id"] = id;
        // These keys are camelCase ("coinLevel"), unlike petBag's lowercase "coinlevel", so the
        // two bags' texts use different key spellings.
        d["coinLevel"] = coinLevel;
        d["scoreLevel"] = scoreLevel;
        return d.ToJson();
    }
}

public struct leveldata
{
	public int id;
	public int score;
	public int stars;

	public string GetJson(){
		JsonData d = new JsonData();
		d["id"] = id;
		d["score"] = score;
		d["stars"] = stars;
		return d.ToJson ();
	}
}

public struct challengedata
{
	public int id;
	public int score;

	public string GetJson(){
		JsonData d = new JsonData();
		d["id"] = id;
		d["score"] = score;
		return d.ToJson ();
	}
}

public struct Achieveprogress
{
	public int id;//table id
	public string name;
	public string targetID; // object being target id
	public int count;//achieved count

public string GetJson(){
		JsonData d = new JsonData();
		d["id"] = id;
		d["name"] = name;
		d["targetID"] = targetID;
		d["count"] = count;
		return d.ToJson ();
	}
}

public struct AchieveBag
{
	public int id;//table id
	public string time; // reward time
	
	public string GetJson(){
		JsonData d = new JsonData();
		d["id"] = id;
		d["time"] = time;
		return d.ToJson ();
	}
}

public struct RandomInterval
{
	public int x1;
	public int x2;
	/// <summary>
	/// Returns true when v lies in the half-open range [x1, x2). With x1 = 0 and x2 = 10, v = 0 and
	/// v = 9 match but v = 10 does not, so intervals that share an endpoint never both claim a
	/// value. If x1 &gt;= x2, no value matches.
	/// </summary>
	public bool itsyou(int v){
		if(v>=x1 && v<x2){
			return true;
		}
		return false;
	}
}

public struct starRewardinfo
{
	public int chapterid;
	public int starnum;

	public string GetJson(){
		JsonData d = new JsonData();
		d["chapterid"] = chapterid;
		d["starnum"] = starnum;
		return d.ToJson ();
	}
}



public struct paystrInfo
{
	public string orderid;
	public string propid;
	public int count;
	public bool hasSendMessage;
	
	/// <summary>
	/// hasSendMessage is not written, so only the order id, prop id and count appear in the text.
	/// </summary>
	public string GetJson(){
		JsonData d = new JsonData();
		
		d["orderid"] = orderid;
		d["propid"] = propid;
		d["count"] = count;
		
		return d.ToJson ();
	}
}
