// Stand-in for NGUI (UI toolkit): buttons, event triggers and the delegates they run.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    Callback call;
    string method;
    public MonoBehaviour target;

    public EventDelegate(Callback call)
    {
        this.call = call;
        target = call.Target as MonoBehaviour;
        method = call.Method.Name;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        method = methodName;
    }

    // Setting it makes the delegate call that method on its target.
    public string methodName { get => method; set { method = value; call = null; } }

    public void Execute()
    {
        if (call != null) { call(); return; }
        var m = target ? EngineHost.Method(target.GetType(), method, 0) : null;
        if (m != null) EngineHost.Invoke(target, m);
        else Debug.LogError("EventDelegate: no method " + method + " on " + (target ? target.name : "a missing target"));
    }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    /// <summary>
    /// Unlike NGUI, this runs the delegates even when the button is disabled.
    /// </summary>
    void OnClick()
    {
        foreach (var d in onClick.ToArray()) d.Execute();
    }
}

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onSelect = new List<EventDelegate>();
    public List<EventDelegate> onDeselect = new List<EventDelegate>();
}
