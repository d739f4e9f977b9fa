/*
 * Sets the icon, note, progress text and optional fill bar of one mission row, and toggles its
 * completed look. complete acts only while completemission is false and shows the check and star
 * when present. Incomplete clears the flag and hides them again.
 */
using UnityEngine;

public class GameMissionUI : MonoBehaviour {

	public UISprite icon;
	public UILabel  note;
	public UILabel  progress;
    public UISprite check;
	public UISprite fill;
	public GameObject star;
	public bool completemission;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	


	public void setNote(string text)
	{
		this.note.text=text;
	}

	public void setProgress(string text,float fillper)
	{
		this.progress.text=text;
		// fill is optional, and without it only the text changes; fillper is a 0–1 fill amount.
		if(fill)
		this.fill.fillAmount = fillper;
	}

	public void SetValue (int killNumber,string iconName)
	{
		// Shows the count as X followed by the number, e.g. X12.
		progress.text="X"+killNumber;
		icon.spriteName = iconName;
	}
	
    public void setIcon(string n)
    {
       
        icon.spriteName=n;
    }
   
	public void complete()
	{
		if(!completemission)
		{
			completemission=true;
			if(this.check!=null)
			{
				 this.check.enabled=true;
				 if(!this.check.gameObject.activeSelf)
				   this.check.gameObject.SetActive(true);
			}	
			  
			   
			if(this.star!=null)
				this.star.SetActive(true);
		}
		
	}

	public void Incomplete()
	{
		this.completemission=false;
		if(this.check)
		   this.check.enabled=false;
		if(this.star)
		   this.star.SetActive(false);
				
	}
				
}
