/*
 * On Start, sets this object's own MeshRenderer sortingOrder to order, if it has one.
 */
using UnityEngine;

public class meshrenderOrderN : MonoBehaviour {

	public int order;
	// Use this for initialization
	void Start () {
		MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
		if(meshRenderer)
			meshRenderer.sortingOrder = order;
	}
}
