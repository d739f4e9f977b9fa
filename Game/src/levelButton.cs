using UnityEngine;

// A level button: where the level page's drag slider goes when it is chosen.
public class levelButton : MonoBehaviour
{
	public float sliderv;
}
