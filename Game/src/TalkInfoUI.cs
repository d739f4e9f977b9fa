/*
 * Speech bubble that follows a target's head in UI space each frame and destroys itself once the
 * target is gone.
 */
using UnityEngine;

public class TalkInfoUI : MonoBehaviour {
    Transform head;
    public UILabel talklabel;
    Vector3 LeftVor = new Vector3(-1.4f, 1.4f, 1.4f), RightVor = new Vector3(1.4f, 1.4f, 1.4f);

	void Start () {

	}
	
	void Update () {
        if (head != null) {
            // A destroyed target also compares equal to null here, which ends the bubble.
            transform.position = GameManager.WorldToUI(head.position);
        } else {
            Destroy(gameObject);
        }
	}

    public void SetValue(Transform target,string str) {
        head = target;
        talklabel.text = str;
    }

    /// <summary>
    /// "left" mirrors the bubble and flips the label back so its text reads normally. A size of 0
    /// keeps the last scale, so after size 2 on the left gives (-2, 2, 2), later calls with 0 reuse
    /// it.
    /// </summary>
    public void SetLocalScale(string vor , float size) {
        if (vor == "left") {
            if (size != 0)
                LeftVor = new Vector3(-size, size,size);
            transform.localScale = LeftVor;
            talklabel.transform.localScale = new Vector3(-1,1,1);
        } else if (vor == "right") {
            if (size != 0)
                RightVor = new Vector3(size, size, size);
            transform.localScale = RightVor;
            talklabel.transform.localScale = new Vector3(1, 1, 1);
        }
    }
}
