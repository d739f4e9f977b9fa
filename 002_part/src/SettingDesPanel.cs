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

    public void Init(Transform t)
    {
        transform = t;
        t.FindChild("closebtn").GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate ()
        {
            Show(false);
        }));
    }

    public override void Show(bool b)
    {
        if(transform == null)
        {
            Transform father = MainMenu.GetInstance() && MainMenu.GetInstance().transform != null ? MainMenu.GetInstance().transform : null;
            GameObject yd = Resources.Load("UI/SettingDesPanel") as GameObject;
            GameObject ydi = GameObject.Instantiate(yd) as GameObject;

            ydi.SetActive(false);
            ydi.transform.SetParent(father);
            ydi.name = "SettingDesPanel";
            ydi.transform.localScale = Vector3.one;
            ydi.transform.localPosition = Vector3.zero;
            Init(ydi.transform);
        }
        base.Show(b);
        if (b)
            MainMenu.GetInstance().ChangeTVControl(this.transform.gameObject);
        else
            MainMenu.GetInstance().ChangeTVControl(SettingPanel.GetInstance().transform.gameObject);
    }
}
