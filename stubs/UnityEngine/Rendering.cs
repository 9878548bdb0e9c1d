// Stand-in for Unity's rendering types (no Unity on this machine): textures, sprites, materials, renderers, particles, animation, camera; nothing is drawn.

namespace UnityEngine
{
    public class Texture : Object
    {
        internal int m_Width, m_Height;

        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }
    }

    public sealed class MovieTexture : Texture
    {
    }

    public sealed class Sprite : Object
    {
        Texture2D m_Texture;

        Sprite()
        {
        }

        public Texture2D texture { get { return m_Texture; } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { m_Texture = texture, name = texture == null ? "" : texture.name };
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;

        // Unity makes materials from a Shader; there are no shaders here, so the host makes plain ones.
        public Material()
        {
        }

        internal Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            color = source.color;
        }

        // No renderer draws the texture, so where it is cut from is not kept.
        public void SetTextureOffset(string propertyName, Vector2 offset) { }
        public void SetTextureScale(string propertyName, Vector2 scale) { }
    }

    public class Renderer : Component
    {
        Material m_SharedMaterial;
        bool m_OwnMaterial;

        public bool enabled = true;
        public string sortingLayerName = "Default";

        public Material sharedMaterial
        {
            get { return m_SharedMaterial; }
            set { m_SharedMaterial = value; m_OwnMaterial = false; }
        }

        // This renderer's own copy of the shared material, made at first access (a new plain one if there is none).
        public Material material
        {
            get
            {
                if (!m_OwnMaterial)
                {
                    m_SharedMaterial = m_SharedMaterial == null ? new Material() : new Material(m_SharedMaterial) { name = m_SharedMaterial.name + " (Instance)" };
                    m_OwnMaterial = true;
                }
                return m_SharedMaterial;
            }
        }

        internal override void CopyFrom(Component original)
        {
            var r = (Renderer)original;
            enabled = r.enabled;
            sortingLayerName = r.sortingLayerName;
            m_SharedMaterial = r.m_SharedMaterial;
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        internal override void CopyFrom(Component original)
        {
            base.CopyFrom(original);
            var r = (SpriteRenderer)original;
            sprite = r.sprite;
            color = r.color;
        }
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    // Added with every ParticleSystem, as Unity does (particleSystem.renderer).
    internal sealed class ParticleSystemRenderer : Renderer
    {
    }

    // Plays from when its object first becomes active in the scene (play on awake) until Stop, or until
    // duration has passed when not looping.
    public sealed class ParticleSystem : Component
    {
        bool m_Playing, m_AutoPlayed;
        float m_StartTime;

        public bool enableEmission = true;
        public bool loop = true;
        public float duration = 5f;

        public bool isPlaying
        {
            get { return m_Playing && (loop || Time.time - m_StartTime < duration); }
        }

        public void Play()
        {
            m_Playing = true;
            m_StartTime = Time.time;
        }

        internal void PlayOnAwake()
        {
            if (m_AutoPlayed) return;
            m_AutoPlayed = true;
            Play();
        }

        internal override void CopyFrom(Component original)
        {
            var p = (ParticleSystem)original;
            enableEmission = p.enableEmission;
            loop = p.loop;
            duration = p.duration;
        }
    }

    // No animation clips exist here, so Play has nothing to play and returns false, as Unity's does without a clip.
    public sealed class Animation : Behaviour
    {
        public bool Play()
        {
            return false;
        }
    }

    // Looking along +z from its position; only the orthographic projection exists here.
    public sealed class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;

        // The enabled Camera on an active scene object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Objects())
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy || !go.InScene) continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 cam = transform.position;
            float k = UnitsPerPixel;
            var origin = new Vector3(cam.x + (position.x - Screen.width / 2f) * k, cam.y + (position.y - Screen.height / 2f) * k, cam.z);
            return new Ray(origin, Vector3.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            float k = UnitsPerPixel;
            return new Vector3((position.x - cam.x) / k + Screen.width / 2f, (position.y - cam.y) / k + Screen.height / 2f, position.z - cam.z);
        }

        internal override void CopyFrom(Component original)
        {
            base.CopyFrom(original);
            orthographic = ((Camera)original).orthographic;
            orthographicSize = ((Camera)original).orthographicSize;
        }
    }
}
