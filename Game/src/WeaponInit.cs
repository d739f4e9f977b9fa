using UnityEngine;

// A fired weapon effect; it removes itself when its time is up.
public class WeaponInit : MonoBehaviour
{
	public void destroySelf ()
	{
		Destroy (gameObject);
	}
}
