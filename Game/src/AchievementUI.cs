using UnityEngine;

// An achievement row: where the bar slider goes when one of its buttons is chosen.
public class AchievementUI : MonoBehaviour
{
	public float currentValue;
}
