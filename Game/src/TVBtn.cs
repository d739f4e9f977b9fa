/*
 * Shows and hides the selection highlight of one menu button, for the TV cursor and for touch
 * mode. Awake caches the child named choose and a particle under it. It also copies that child's
 * TweenScale settings onto the button, so the whole button pulses. ControlUITV calls Choose(true)
 * on the button under the cursor and Choose(false) on the one it leaves. Choose also runs the
 * UIEventTrigger select or deselect delegates, OnClick briefly swaps the cursor sprite, and the
 * levelButton and staticButton tags turn off parts of this.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class TVBtn : MonoBehaviour {

    GameObject chooseEffect; // 选中时的效果
    TweenScale tweenscale; // 图标的动画
    TweenPosition tweenposition;// 地图图标的动画
    ParticleSystem particle; // 特效
    UISprite chooseSprite;// 光标
    bool showBtnEffect = false;// 如果按钮中不包含chooseSprite
    public bool canEndToEnd = true;
    public bool isStaticBtn;
    UIRoot uiroot;
	UIEventTrigger uieventTrigger;
	public Action<object> tvonclick;
	public Action<object> tvonchoose;
	public Action<object> tvchoosefalse;

    void Awake(){
        if (!isStaticBtn) {
            // Non-static buttons rest at 0.9 scale and grow through the tween when chosen.
            // Choose(false) puts them back to 0.9.
            transform.localScale = new Vector3(0.9f, 0.9f);
        }
        uiroot = FindObjectOfType<UIRoot>();
        // Every button needs a child named choose, since both Awake and Choose look it up by that
        // name.
        chooseEffect = transform.FindChild("choose").gameObject;
        chooseSprite = chooseEffect.GetComponent<UISprite>();
        tweenposition = GetComponent<TweenPosition>();
        if (!tag.Equals("levelButton")) {
            if (chooseEffect.transform.FindChild("Cy_choose ring")) {
                particle = chooseEffect.transform.FindChild("Cy_choose ring").GetComponent<ParticleSystem>();
                showBtnEffect = true;
            }
        } else {
            // Level buttons never wrap at the row ends, whatever canEndToEnd was set to.
            canEndToEnd = false;
        }
        chooseEffect.SetActive(false);
        if (!tag.Equals("staticButton") && !tag.Equals("levelButton")) {
            TweenScale ts = chooseEffect.GetComponent<TweenScale>();
            if (ts) {
                // The tween moves from the choose child to the button itself, and the child's own
                // tween is disabled, so the whole button scales rather than just its highlight.
                // Both tweens stay disabled until Choose plays them.
                tweenscale = gameObject.AddMissingComponent<TweenScale>();
                tweenscale.enabled = false;
                ts.enabled = false;
                tweenscale.from = ts.from;
                tweenscale.to = ts.to;
                tweenscale.style = ts.style;
                tweenscale.duration = ts.duration;
                tweenscale.animationCurve = ts.animationCurve;
            }
        }
		uieventTrigger = GetComponent<UIEventTrigger> ();
    }

    void Start() {
        if (isStaticBtn) {
            transform.localScale = Vector3.one;
        }
        // UIButtonScale click scaling stays on only in touch mode.
        if (GetComponent<UIButtonScale>() != null) {
            GetComponent<UIButtonScale>().enabled = GameManager.showFightTouchButtons;
        }
    }
	void Update () {
	}

    /// <summary>
    /// // 当鼠标点击按钮  触发函数
    /// </summary>
    void OnClick() {
        if (!isStaticBtn) {
            if (particle != null)
                particle.Stop();

            if (showBtnEffect && chooseSprite != null) { // 当开启特效时且按钮包含chooseSprite
                // The sprite swap runs on the UIRoot object, so it finishes even if the click
                // hides this button's object.
                uiroot.StartCoroutine(WaitChangePicture(0.2f));
            }
        }
    }

    IEnumerator WaitChangePicture(float timer) {
        chooseSprite.spriteName = "finger_02";
        yield return new WaitForSeconds(timer);
        chooseSprite.spriteName = "finger_01";
    }
    /// <summary>
    /// 当 选择按钮调用事件
    /// </summary>
    /// <param name="open"></param>
    public void Choose(bool open) {
        if(chooseEffect == null)
            chooseEffect = transform.FindChild("choose").gameObject;

        chooseEffect.SetActive(open);
        // 完成  打开时的事件
        if (open && !GameManager.showFightTouchButtons) {
            // 如果动画渐变存在 执行动画
            if (tweenscale != null) {
                tweenscale.ResetToBeginning();
                tweenscale.PlayForward(); // 正向播放
            }
            // 判断开启特效
            if (showBtnEffect && particle != null) {
                particle.Play();
            }
			if (uieventTrigger && uieventTrigger.onSelect.Count > 0) {
				for (int i = 0; i < uieventTrigger.onSelect.Count; i++) {
					uieventTrigger.onSelect [i].Execute ();
				}
			}
			// tvonchoose is called only while the button is active in the hierarchy.
			if (tvonchoose != null && gameObject.activeInHierarchy) {
				tvonchoose (this);
			}
        }
        // 完成 关闭时的事件
        if (!open) {
            // 停止当前的操作
            /// 「当前tween」设為不开启,并action归位,
            if (tweenscale != null) {
                tweenscale.enabled = false;
                tweenscale.ResetToBeginning();
                // tweenscale sits on this object, so this resets the button's own scale to one.
                // Non-static buttons are then set back to 0.9 below.
                tweenscale.gameObject.transform.localScale = Vector3.one;
            }
            /// 「特效」关闭
			if (particle != null) {
				particle.Stop();
			}
            if (!isStaticBtn) {
                transform.localScale = new Vector3(0.9f, 0.9f);
            }

			if (uieventTrigger && uieventTrigger.onDeselect.Count > 0) {
				for (int i = 0; i < uieventTrigger.onDeselect.Count; i++) {
					uieventTrigger.onDeselect [i].Execute ();
				}
			}
        }

        // Static buttons stay at full scale whether chosen or not.
        if (isStaticBtn) {
            transform.localScale = Vector3.one;
        }

        // 地图图标点击时能够动
        if (tag == "levelButton" && tweenposition) {
            // Level buttons tween their position only while chosen.
            tweenposition.enabled = open;
        }

        // In touch mode the highlight always ends hidden, after the steps above have run.
        if (GameManager.showFightTouchButtons && chooseEffect) {
            chooseEffect.SetActive(false);
        }
    }
}
