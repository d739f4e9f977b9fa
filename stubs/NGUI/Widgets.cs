// Stand-in for NGUI (UI toolkit): widgets, labels, sprites, slider, root, UI camera and helpers; they keep what they are told, nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public Vector2 localSize = new Vector2(100, 100);

    public float alpha { get => color.a; set => color.a = value; }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1;

    public void MakePixelPerfect() => transform.localScale = Vector3.one;
}

public class UISlider : MonoBehaviour
{
    float v;
    public float value { get => v; set => v = Mathf.Clamp01(value); }
}

public class UIRoot : MonoBehaviour { }

public class UIButtonScale : MonoBehaviour { }

public class UICamera : MonoBehaviour
{
    public static Camera currentCamera;
}

public static class NGUIDebug
{
    public static void Log(params object[] objs) => Debug.Log(string.Join(", ", objs));
}

public static class NGUITools
{
    public static T AddMissingComponent<T>(this GameObject go) where T : Component
    {
        var c = go.GetComponent<T>();
        return c ? c : go.AddComponent<T>();
    }
}
