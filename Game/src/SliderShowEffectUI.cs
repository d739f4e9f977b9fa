using UnityEngine;

// Shows a weapon stat on the UISlider beside it, filling from the start value to the stat over duration seconds.
public class SliderShowEffectUI : MonoBehaviour
{
	public float duration = 0.5f;
	private UISlider slider;
	private float from;
	private float to;
	private float t = 1f;

	public void SetWeaponValue (float value, int start)
	{
		slider = GetComponent<UISlider> ();
		from = start;
		to = value;
		t = 0f;
		slider.value = from;
	}

	void Update ()
	{
		if (t < 1f) {
			t += Time.deltaTime / duration;
			slider.value = Mathf.Lerp (from, to, t);
		}
	}
}
