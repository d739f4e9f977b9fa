using UnityEngine;

// A weapon shop button: where the bar slider goes when it is chosen.
public class WeaponShop : MonoBehaviour
{
	public float currentValue;
}
