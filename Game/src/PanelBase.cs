using UnityEngine;

/// <summary>
/// A panel (not a component): the transform it shows and hides. Panels made from a Resources prefab
/// are made when first needed (again after their screen was unloaded), hidden, under the current screen.
/// </summary>
public class PanelBase
{
	public Transform transform;

	public virtual void Show(bool b)
	{
		transform.gameObject.SetActive(b);
	}

	// True when the panel was made just now.
	protected bool Create(string path)
	{
		if (transform != null)
			return false;
		GameObject panel = GameObject.Instantiate(Resources.Load(path)) as GameObject;
		panel.SetActive(false);
		panel.name = path.Substring(path.LastIndexOf('/') + 1);
		panel.transform.SetParent(CurrentScreen());
		transform = panel.transform;
		return true;
	}

	// The main menu, else the battle screen, else the start screen.
	static Transform CurrentScreen()
	{
		if (MainMenu.GetInstance())
			return MainMenu.GetInstance().transform;
		GameObject battle = GameObject.FindWithTag("UIControl");
		if (battle)
			return battle.transform;
		return StartMenu.GetInstance() ? StartMenu.GetInstance().transform : null;
	}
}
