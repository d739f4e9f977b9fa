/*
 * Runs the level progress bar: setValue moves the slider, and SetBigPos places one marker along
 * the bar for each big-wave monster count. Start must run first, because it fetches the slider and
 * sprite both methods use.
 */
using UnityEngine;

public class LevelProgress : MonoBehaviour {

	private UISlider slider;
	private UISprite self;
    public UISprite[] bigCounts;

	// Use this for initialization
	void Start () {
		slider = GetComponent<UISlider>();
		self = GetComponent<UISprite>();
	}

	public void setValue(float value)
	{
		 slider.value = value;
	}

  public void SetBigPos(levelInfo info)
  {
     int idx = 0;
     string[] arr = info.warning.Split('@');
	
	for (int i=0;i<arr.Length;i++)
	{
	   // warning holds '@'-separated monster counts, each turned into a fraction of monstertotal;
	   // float division makes 30 of 120 give 0.25 rather than 0.
	   float value=((float)(int.Parse(arr[i]))/(float)info.monstertotal);
	
	    // bigCounts must have at least as many markers as warning has entries.
	    bigCounts[idx].enabled = true;
        bigCounts[idx].transform.localPosition=new Vector3(getPosX(value),bigCounts[idx].transform.localPosition.y);
        idx++;
	}
  }

    float getPosX(float value)
    {
        // Maps 0–1 onto the bar centred on zero, trimming 12.5 units at each end; e.g. width 225
        // and value 0.25 give (0.25-0.5)*200 = -50.
        return (value - 0.5f) *(self.localSize.x-25f) ;
    }

}
