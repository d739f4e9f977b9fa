using UnityEngine;

// A chapter button: where the bar slider goes when it is chosen.
public class ChapterBtn : MonoBehaviour
{
	public float currentValue;
}
