// The start: plays the engine's part for the start scene, presses a key on the start button and
// prints where the game went and where the save is. The device is a folder under the system's temp.
using System;
using System.IO;
using System.Threading;
using com.daldemex.pigBro2;
using UnityEngine;

static class Program
{
	static GameObject Child(string name, GameObject parent)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent.transform;
		return g;
	}

	// A remote-control button; OK on it clicks onClick.
	static TVBtn Button(string name, GameObject parent, EventDelegate.Callback onClick = null)
	{
		GameObject g = Child(name, parent);
		Child("choose", g);
		g.AddComponent<BoxCollider>();
		if (onClick != null)
			g.AddComponent<UIButton>().onClick.Add(new EventDelegate(onClick));
		return g.AddComponent<TVBtn>();
	}

	static void Main()
	{
		Storage.DeviceFolder = Path.Combine(Path.GetTempPath(), "tv-game-example");
		EngineHost.PersistentDataPath = Path.Combine(Storage.DeviceFolder, "persistent");

		// The StartMenu object as the start scene holds it, built inactive so Awake runs once it is whole.
		GameObject root = new GameObject("StartMenu");
		root.SetActive(false);
		Child("Label", Child("anyKeySprite", root)).AddComponent<UILabel>();
		Child("Label", Child("AnnoucePanel", root)).AddComponent<UILabel>();
		ControlUITV control = root.AddComponent<ControlUITV>();
		StartMenu menu = root.AddComponent<StartMenu>();
		menu.startBtn2 = Button("startBtn2", root, menu.GotoMain).transform;
		menu.findBackBtn = Button("findBackBtn", root, menu.FindBack).transform;
		TVBtn start3 = Button("startBtn3", root);
		menu.startBtn3 = start3.transform;
		control.buttons = new[] { start3 };
		control.XCount = control.YCount = 1;
		menu.ankeySprite = Child("ankeySprite", root);
		menu.name2Obj = Child("name2Obj", root);
		menu.rewardShowPanel = Child("rewardShowPanel", root);
		menu.rewardShowPanel.SetActive(false);
		menu.musicObj = EngineHost.Prefab("Music");
		GameObject note = EngineHost.Prefab("Note");
		note.AddComponent<Notice>();
		Child("Label", note).AddComponent<UILabel>();
		EngineHost.RegisterResource("Prefabs/UI/Note", note);
		EngineHost.RegisterResource("UI/HttpLoadingPanel", EngineHost.Prefab("HttpLoadingPanel"));

		root.SetActive(true);
		EngineHost.Run(1f);
		// The announcements: frames run until the request has an answer.
		for (DateTime end = DateTime.Now.AddSeconds(10); HttpLoadingPanel.GetInstance().transform.gameObject.activeSelf && DateTime.Now < end; Thread.Sleep(10))
			EngineHost.Frame();
		Transform annouces = root.transform.FindChild("AnnoucePanel");
		Console.WriteLine("== announcements: " + (annouces.gameObject.activeSelf ? annouces.FindChild("Label").GetComponent<UILabel>().text : "none"));
		Console.WriteLine("== start button: " + control.nowBtn.name);

		// Any key on the single start button (a bound save), OK on the first of the two (no cloud save).
		KeyCode key = control.nowBtn == start3 ? KeyCode.DownArrow : KeyCode.Return;
		EngineHost.Press(key);
		EngineHost.Frame();
		EngineHost.Release(key);
		EngineHost.Frame();

		Account a = Global.savedata.account;
		Console.WriteLine("== level: " + Application.loadedLevelName + ", Global.LoadName: " + Global.LoadName);
		Console.WriteLine("== save: " + Path.Combine(Global.persistendatapath, "SaveData.db"));
		Console.WriteLine(string.Format("== account: coin {0}, diamonds {1}, role {2}, pet {3}, tutorial step {4}, cloud save {5}, last login {6}",
			a.coin, a.rmb, a.role, a.pet, a.leadfoolishid, a.saveaccount, a.logintime));
	}
}
