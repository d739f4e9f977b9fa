using UnityEngine;

public class dontRotate : MonoBehaviour {
	public Vector3 eular;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Applied every frame, so this object keeps a fixed world rotation whatever its parent
		// does.
		transform.rotation = Quaternion.Euler(eular);
	}
}
