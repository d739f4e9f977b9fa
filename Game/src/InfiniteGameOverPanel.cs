/*
 * Fills the endless-mode result screen. It shows the score and the role bonus percentage, converts
 * the score into a coin reward and adds that to the save, shows the stored best score for the
 * current mode, and shows the new-record icon when newscore is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfiniteGameOverPanel : MonoBehaviour
{
	public UILabel pointLabel;
	public UILabel coinLabel;
	public UILabel roleAddLabel;
	public UILabel historyTotalPointLabel;
	public GameObject iconNew;
	public UISprite[] killIcon;
	
	public UILabel[] killCount;
	public UISprite headIcon;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	//设置积分和奖励
public void SetValue (int point,int coin,int roleAdd,List<IconCount> monsterkills,bool newscore)
    {
        int increaseCoin = 0;

		pointLabel.text =point+string.Empty;

		roleAddLabel.text = roleAdd + "%";
        // Under 50 points pays 0 coins and 50–99 pays 10. From 100 up it pays ten coins per
        // rounded hundred points, e.g. 300 points gives Round(3.0)*10 = 30.
        if (point < 100 && point >= 50)
			increaseCoin = 10;
		else if (point<50)
			increaseCoin = 0;
		else
		{
			increaseCoin = GameManager.Round(point*0.01f) * 10;
						
			if (increaseCoin<10 && increaseCoin>=5)
				increaseCoin = 10;
			else if (increaseCoin<5)
				increaseCoin = 0;
		}

      
		
		
		coinLabel.text = increaseCoin+string.Empty;
		
		
		// The coins are saved here, so every SetValue call pays out again.
		Global.savedata.updateMoney(increaseCoin, 0);

       

        int historyScore = 0;
			
			// The best score comes from challenge record 1 for INFINITE and record 2 for
			// INFINITE2P; the fight modes leave the history label unchanged.
			switch (GameManager.gamemode)
			{
				case GameMode.INFINITE:
					   historyScore=Global.savedata.getchallengedata(1).score;
	                   historyTotalPointLabel.text = historyScore + string.Empty; 
					break;
				case GameMode.INFINITE2P:
						historyScore=Global.savedata.getchallengedata(2).score;
						historyTotalPointLabel.text =Global.savedata.getchallengedata(2).score + string.Empty;  
					break;
				case GameMode.LOCALFLGHT:
					break;
				case GameMode.AIFLGHT:
					break;
			}
			
		

        if (iconNew != null && newscore)
        {
            iconNew.SetActive(true);
        }
    }

    public void DestroySortUpTipPanel()
    {
    }
}
