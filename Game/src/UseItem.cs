/*
 * Binds one bag item, chosen by id, to a UI button. It shows the item's count and fires the item's
 * skill on click, or on a key or controller axis during play. One item is taken from the saved bag
 * only when the skill reports success. With none left, ids 1 and 3 open a purchase panel instead.
 */
using UnityEngine;

public class UseItem : MonoBehaviour {
    private UIControl uicontrol;
    public string itemname;
    public int id;
    public UILabel countLabel;
    private GameControl gamecontrol;
    private itemBag ib;
    public UISprite itemIcon;
    // Use this for initialization
    void Start () {

            uicontrol = GameObject.FindWithTag("UIControl").GetComponent<UIControl>();
            // The bag entry is fetched again after each use, so the label follows the save data.
            ib = Global.savedata.SearchIteminBag(id);
        countLabel.text = ib.count + "";
            gamecontrol = GameObject.FindWithTag("GameControl").GetComponent<GameControl>();
        if (itemIcon == null)
        {
            itemIcon = GetComponent<UISprite>();
        }

    }
    public void Refresh()
    {
        ib = Global.savedata.SearchIteminBag(id);
        countLabel.text = ib.count + "";
    }
	
	// Update is called once per frame
	void Update () {

            // Input counts only while canUseBomb allows it, the game state is GAMING and time is
            // not paused (timeScale 0).
            if (uicontrol.canUseBomb() && GameManager.gameproduce == GameProduce.GAMING && Time.timeScale != 0)
            {
                // Axis 5 below -0.2 maps to id 1 and above 0.2 maps to id 3. Id 2 has no key or
                // axis binding here.
                if (id == 1)
                {
                    if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetAxis("Axis 5") < -0.2f)
                    {
                        OnClick();
                    }
                }
                else
                {
                    if (id == 3)
                    {
                        if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetAxis("Axis 5") > 0.2f)
                        {
                            OnClick();
                        }
                    }
                }

            }
      
    }
    void OnClick()
    {
            if (ib.count > 0)
            {
                bool used = false;
                switch(id)
                {
                    case 1:
                        used = gamecontrol.useRedSkill();
                        break;
                    case 2:
                        used = gamecontrol.useBlueSKill();
                        break;
                    case 3:
                        used = gamecontrol.useYellowSkill();
                        break;
                }

                // A skill call that returns false leaves the count unchanged.
                if (used)
                {
                    Global.savedata.RemoveItemInBag(id, 1);
                    ib = Global.savedata.SearchIteminBag(id);
                    countLabel.text = ib.count + "";
                    Refresh();
                }
            }
            else
            {
                switch( id)
                {
                    case 1:
                        // While SpeedDown is set, an empty id 1 opens nothing. An empty id 2 never
                        // opens a panel.
                        if (!GameManager.SpeedDown)
                        {
                            uicontrol.OpenBuyItemPanel();
                        }
                        break;
                    case 3:
                        uicontrol.OpenBuyItem_03Panel();
                        break;   
                }
               
            }
    }
}
