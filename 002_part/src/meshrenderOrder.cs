using UnityEngine;

public class meshrenderOrder : MonoBehaviour {

	public int order;
	// Use this for initialization
	void Start () {
		// Every MeshRenderer on this object and its children gets the same order, so the group
		// sorts as one layer.
		MeshRenderer[] cc = GetComponentsInChildren<MeshRenderer>();
		for(int i=0;i<cc.Length;i++){
			cc[i].sortingOrder = order;
		}
	}
}
