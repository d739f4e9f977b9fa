/*
 * Records the object's starting scale and position on wake. When disabled, it rewinds and
 * re-enables the scale, position and alpha tweens, so the next activation replays them from the
 * start.
 */
using UnityEngine;

public class TweenScaleControlUI : MonoBehaviour
{
    private TweenScale tweenscale;
    private Vector3 scale;
    private Vector3 pos;
	public TweenPosition tweenpos;
	public TweenAlpha tweenalpha;
    public UISprite uisprite;

    void Awake()
    {
        tweenscale = this.GetComponent<TweenScale>();
        scale = transform.localScale;
        pos = transform.localPosition;
    }


    void Start()
    {

    }

    void OnDisable()
    {
        tweenscale.ResetToBeginning();
        transform.localScale = scale;
        tweenscale.enabled = true;
		if(tweenpos != null)
		{
			tweenpos.ResetToBeginning();
			tweenpos.enabled = true;			
			transform.localPosition = pos;
		}
		if(tweenalpha != null && uisprite != null)
		{
			tweenalpha.ResetToBeginning();
			tweenalpha.enabled = true;
			// The sprite is left transparent, ready for the next fade.
			uisprite.alpha = 0;

		}
    }
}
