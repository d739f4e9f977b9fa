using UnityEngine;

public class Wheel : MonoBehaviour {

	private Dir dir;
	public float speed = 100;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
		// Spins about the local Z axis at speed degrees per second; LEFT is counterclockwise and
		// RIGHT is clockwise.
		switch (dir) {
		case Dir.LEFT:
			transform.Rotate(new Vector3(0,0,1)*Time.deltaTime*speed);
			break;
		case Dir.RIGHT:
			transform.Rotate(new Vector3(0,0,-1)*Time.deltaTime*speed);
			break;
		case Dir.NONE:
			break;
		}


	}

	/// <summary>
	/// The default Dir value, until this is called, decides whether the wheel spins.
	/// </summary>
	public void SetDir(Dir d){
		dir = d;
	}
}
