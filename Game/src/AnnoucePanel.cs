using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start screen's announcement panel (its child "AnnoucePanel"): hidden until there are
/// announcements, then its child "Label" shows each one's title and content.
/// </summary>
public class AnnoucePanel : PanelBase
{
	private static AnnoucePanel _instance;

	public static AnnoucePanel GetInstance()
	{
		if (_instance == null)
		{
			_instance = new AnnoucePanel();
		}
		return _instance;
	}

	public void Init(Transform t)
	{
		transform = t;
		Show(false);
	}

	public void Refresh(List<Annouce> annouces)
	{
		string text = string.Empty;
		foreach (Annouce a in annouces)
			text += a.title + "\n" + a.content + "\n\n";
		transform.FindChild("Label").GetComponent<UILabel>().text = text.TrimEnd();
		Show(true);
	}
}
