/*
 * Runs a description panel that is built from the UI/SettingDesPanel prefab the first time it is
 * shown. While open it takes TV control focus, and when closed it hands focus back to the settings
 * panel.
 */
using UnityEngine;

public class SettingDesPanel : PanelBase
{
    public static SettingDesPanel Instance;
    public static SettingDesPanel GetInstance()
    {
        if(Instance == null)
        {
            Instance = new SettingDesPanel();
        }
        return Instance;
    }

    /// <summary>
    /// Binds the panel to its scene object and makes the close button hide it.
    /// </summary>
    public void Init(Transform t)
    {
        transform = t;
        t.FindChild("closebtn").GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate ()
        {
            Show(false);
        }));
    }

    /// <summary>
    /// Builds the panel on first use under MainMenu's transform, or with no parent when MainMenu or
    /// its transform is absent. It stays inactive until base.Show applies the requested state.
    /// </summary>
    public override void Show(bool b)
    {
        if(transform == null)
        {
            Transform father = MainMenu.GetInstance() && MainMenu.GetInstance().transform != null ? MainMenu.GetInstance().transform : null;
            GameObject prefab = Resources.Load("UI/SettingDesPanel") as GameObject;
            GameObject panel = GameObject.Instantiate(prefab) as GameObject;

            panel.SetActive(false);
            panel.transform.SetParent(father);
            panel.name = "SettingDesPanel";
            panel.transform.localScale = Vector3.one;
            panel.transform.localPosition = Vector3.zero;
            Init(panel.transform);
        }
        base.Show(b);
        if (b)
            MainMenu.GetInstance().ChangeTVControl(this.transform.gameObject);
        else
            MainMenu.GetInstance().ChangeTVControl(SettingPanel.GetInstance().transform.gameObject);
    }
}
