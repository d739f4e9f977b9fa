// Stand-in for the Unity engine: textures, sound, particles, renderers, colliders, cameras and GUI drawing (nothing is drawn or played).
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color32[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        public void SetPixels32(Color32[] colors)
        {
            if (colors.Length != pixels.Length) throw new ArgumentException("SetPixels32: " + colors.Length + " pixels for a " + width + "x" + height + " texture");
            pixels = (Color32[])colors.Clone();
        }

        public Color32[] GetPixels32() => (Color32[])pixels.Clone();
        public void Apply() { }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Material : Object
    {
        internal Renderer owner;
        public Vector2 mainTextureOffset { get; set; }
    }

    public class Renderer : Component
    {
        Material mat;
        public bool enabled = true;
        public int sortingOrder;

        // Each renderer gets its own copy, also a clone that came with its original's material.
        public Material material
        {
            get
            {
                if (mat == null || mat.owner != this)
                {
                    mat = mat == null ? new Material() : (Material)mat.CopyOf();
                    mat.owner = this;
                }
                return mat;
            }
            set => mat = value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        readonly Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }

    // Orthographic, looking down +z from its position; orthographicSize is half the screen height in world units.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                foreach (var g in EngineHost.all.ToArray())
                    if (g.InScene && g.activeInHierarchy && g.tag == "MainCamera" && g.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        float Scale => Screen.height / (2 * orthographicSize);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var d = position - transform.position;
            return new Vector3(d.x * Scale + Screen.width / 2f, d.y * Scale + Screen.height / 2f, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var c = transform.position;
            return new Vector3((position.x - Screen.width / 2f) / Scale + c.x, (position.y - Screen.height / 2f) / Scale + c.y, position.z + c.z);
        }
    }

    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture image) => EngineHost.Drawn.Add((position, image));
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
