using UnityEngine;

/// <summary>
/// The message panel ("UI/NoticeUI"): its "Label" shows the text until "closebtn" is clicked.
/// </summary>
public class NoticeUI : PanelBase
{
	private static NoticeUI _instance;

	public static NoticeUI GetInstance()
	{
		if (_instance == null)
		{
			_instance = new NoticeUI();
		}
		return _instance;
	}

	public void Refresh(string text)
	{
		if (Create("UI/NoticeUI"))
			transform.FindChild("closebtn").GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate ()
			{
				Show(false);
			}));
		transform.FindChild("Label").GetComponent<UILabel>().text = text;
		Show(true);
	}
}
