/*
 * Copies the inspector's level, mode, map type and test flag into GameManager statics in Awake. In
 * Start it looks up that level's scene index and hands monsterlevel to the GameControl object.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DebugLevel : MonoBehaviour {
	private GameControl gamecontrol;
	public int monsterlevel;
	public int level;
	public GameMode gamemode;
	public MapType maptype;
	public bool testMode;

	void Awake(){
		GameManager.currentLevel = level;
		GameManager.gamemode = gamemode;
		GameManager.maptype = maptype;
		GameManager.testMode = testMode;
	}
	// Use this for initialization
	void Start () {
		// Awake has already run, so currentLevel here is the inspector value.
		GameManager.Sceneindex = Global.localdb.getlevelInfo (GameManager.currentLevel).scene;
		gamecontrol = GameObject.Find ("GameControl").GetComponent<GameControl> ();
		gamecontrol.SetMonsterLevel (monsterlevel);


	}
}
