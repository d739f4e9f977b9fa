using UnityEngine;

public class meshrenderOrderN : MonoBehaviour {

	public int order;
	// Use this for initialization
	void Start () {
		// Only this object's own renderer is set; children keep their order.
		MeshRenderer cc = GetComponent<MeshRenderer>();
		if(cc)
			cc.sortingOrder = order;
	}
}
