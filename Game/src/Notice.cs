using System.Collections;
using UnityEngine;

/// <summary>
/// The note prefab ("Prefabs/UI/Note"): shows a short text in its UILabel, then removes itself.
/// </summary>
public class Notice : MonoBehaviour
{
	public float showTime = 2f;

	public void setNote(string n)
	{
		GetComponentsInChildren<UILabel>()[0].text = n;
		StartCoroutine(WaitHide());
	}

	IEnumerator WaitHide()
	{
		yield return new WaitForSeconds(showTime);
		Destroy(gameObject);
	}
}
