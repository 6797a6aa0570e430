/*
 * Stand-in for the Unity engine: cameras, sprites, particles and sound as plain state. Nothing is
 * drawn or heard; a sprite counts as visible while it lies inside the main camera's view, and the
 * mixer prints the values it is given.
 */
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 10;
        public float nearClipPlane = 0.3f;
        public int pixelWidth = 800, pixelHeight = 600;

        public static Camera main
        {
            get { GameObject g = GameObject.FindWithTag("MainCamera"); return g == null ? null : g.GetComponent<Camera>(); }
        }

        float HalfWidth => orthographicSize * pixelWidth / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / pixelWidth * 2 - 1) * HalfWidth, c.y + (p.y / pixelHeight * 2 - 1) * orthographicSize, c.z + p.z);
        }

        internal bool Sees(Vector3 p, float margin)
        {
            Vector3 c = transform.position;
            return Math.Abs(p.x - c.x) <= HalfWidth + margin && Math.Abs(p.y - c.y) <= orthographicSize + margin;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;

        public bool isVisible
        {
            get
            {
                Camera cam = Camera.main;
                Vector3 s = transform.lossyScale;
                return enabled && gameObject.Live && cam != null && cam.Sees(transform.position, 0.5f * Math.Max(Math.Abs(s.x), Math.Abs(s.y)));
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Ignores texture, rect and pivot here and returns an empty sprite named avatar; Unity
        /// builds the sprite from that part of the texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = "avatar" };
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class TextAsset : Object
    {
        public string text;
        public override string ToString() => text;
    }

    public class ParticleSystem : Component
    {
        public struct EmitParams
        {
            public Vector3 rotation3D;
            public Color32 startColor;
        }

        public void Play() { }
        public void Pause() { }
        public void Stop() { }
        public void Emit(EmitParams emitParams, int count) { }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public void Play() { }
        public void Pause() { }
        public void UnPause() { }
        public void Stop() { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        /// <summary>
        /// Always returns true in this stub after logging; Unity returns false when no exposed
        /// parameter has that name.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            Debug.Log("AudioMixer " + name + " = " + value);
            return true;
        }
    }
}
