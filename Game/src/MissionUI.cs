using UnityEngine;

// A mission row: where the bar slider goes when one of its buttons is chosen.
public class MissionUI : MonoBehaviour
{
	public float currentValue;
}
