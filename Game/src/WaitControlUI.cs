/*
 * Holds the ControlUITV input component off for 0.7 seconds of real time after wake, then switches
 * it and the assigned box collider on, once.
 */
using UnityEngine;

public class WaitControlUI : MonoBehaviour {
    public BoxCollider boxcollider;
    private ControlUITV controlui;
    private float waitTimeLength = 0.7f;
    private float startTime;
    private bool isHaveDone;
    // Use this for initialization
    void Awake()
    {
        controlui = transform.GetComponent<ControlUITV>();
        // realtimeSinceStartup ignores Time.timeScale, so the delay still runs out while the game
        // is paused.
        startTime = Time.realtimeSinceStartup;
        if (controlui)
        {
            controlui.enabled = false;
        }
        if (boxcollider && GameManager.showFightTouchButtons)
        {
            boxcollider.enabled = false;
        }
    }

    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (controlui && !isHaveDone)
        {
            // It is disabled again every frame in case other code enabled it during the wait.
            if (controlui.enabled)
            {
                controlui.enabled = false;
            }
            if (Time.realtimeSinceStartup - startTime > waitTimeLength)
            {
                controlui.enabled = true;
                isHaveDone = true;
                if (boxcollider)
                {
                    boxcollider.enabled = isHaveDone;
                }
            }
        }
	}
}
