/*
 * On Start, gives every MeshRenderer on this object and its active children the same sortingOrder.
 */
using UnityEngine;

public class meshrenderOrder : MonoBehaviour {

	public int order;
	// Use this for initialization
	void Start () {
		MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();
		for(int i=0;i<renderers.Length;i++){
			renderers[i].sortingOrder = order;
		}
	}
}
