using UnityEngine;

public class Infinite2pBtn : MonoBehaviour
{
	public MainMenu main;
	public int level;
	public UILabel record;
	// Use this for initialization
	void Start ()
	{
		// The object name must be the numeric challenge level.
		this.level = int.Parse (this.name);
		this.record.text = Global.savedata.getchallengedata (this.level).score + string.Empty;
	}
	// Update is called once per frame
	void Update ()
	{
		
	}

	void OnClick ()
	{
		main.OpenInfinite2PReadyPanel (this.level);
		
	}

}
