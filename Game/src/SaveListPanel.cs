using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The cloud saves of an account ("UI/SaveListPanel"): one copy of the hidden child "item" (a TVBtn and
/// UIButton with a UILabel "Label") per save, in the panel's ControlUITV; the chosen save is loaded into
/// the local save and bound to it. "closebtn" closes the panel.
/// </summary>
public class SaveListPanel : PanelBase
{
	private static SaveListPanel _instance;
	List<TVBtn> items = new List<TVBtn>();

	public static SaveListPanel GetInstance()
	{
		if (_instance == null)
		{
			_instance = new SaveListPanel();
		}
		return _instance;
	}

	public void Refresh(string account)
	{
		ServerSaveData.GetInstance().LoadList(account, delegate (string result)
		{
			JsonData json = Answer(result);
			if (json == null)
				return;
			if (json["data"].Count == 0)
			{
				NoticeUI.GetInstance().Refresh("该账号没有云存档");
				return;
			}
			Show(true);
			foreach (TVBtn item in items)
				GameObject.Destroy(item.gameObject);
			items.Clear();
			GameObject template = transform.FindChild("item").gameObject;
			for (int i = 0; i < json["data"].Count; i++)
			{
				GameArchiving ga = new GameArchiving();
				ga.ToGameArchiving(json["data"][i]);
				GameObject item = GameObject.Instantiate(template) as GameObject;
				item.transform.SetParent(transform);
				item.SetActive(true);
				item.transform.FindChild("Label").GetComponent<UILabel>().text = ga.Name + "  " + ga.LastWriteTime.ToString("yyyy-MM-dd HH:mm");
				item.GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate ()
				{
					Load(ga);
				}));
				items.Add(item.GetComponent<TVBtn>());
			}
			transform.GetComponent<ControlUITV>().refreshButtonsTable(items.ToArray(), items.Count, 1, items.Count, 0, 0);
		});
	}

	void Load(GameArchiving ga)
	{
		ServerSaveData.GetInstance().LoadSaveData(ga, delegate (string result)
		{
			JsonData json = Answer(result);
			if (json == null)
				return;
			Global.SetAllSaveData((string)json["data"]["Data"]);
			Global.SetSaveAccount(ga.Account);
			Global.SetSaveID((int)ga.ID);
			Show(false);
			NoticeUI.GetInstance().Refresh("存档读取成功");
		});
	}

	// The answer when it is status 0, else null; no network is noticed here, other statuses by ServerSaveData.
	static JsonData Answer(string result)
	{
		if (result.Equals("Error"))
		{
			Global.NoticeNoInternet();
			return null;
		}
		JsonData json = JsonMapper.ToObject(result);
		return (int)json["status"] == 0 ? json : null;
	}

	public override void Show(bool b)
	{
		if (Create("UI/SaveListPanel"))
			transform.FindChild("closebtn").GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate ()
			{
				Show(false);
			}));
		if (b == transform.gameObject.activeSelf)
			return;
		base.Show(b);
		// The remote goes to the list, and back when it closes, on the screen it is shown over.
		GameObject next = b ? transform.gameObject : null;
		if (MainMenu.GetInstance())
			MainMenu.GetInstance().ChangeTVControl(next);
		else if (StartMenu.GetInstance())
			StartMenu.GetInstance().ChangeTVControl(next);
	}
}
