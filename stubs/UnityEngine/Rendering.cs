// Stand-in for Unity: renderers, materials, particles, cameras and audio hold the state that the
// game sets; nothing is drawn or heard, the host prints what the screen would show.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    /// <summary>Colours for a renderer; there is no renderer to take them.</summary>
    public class MaterialPropertyBlock
    {
        public void SetColor(int nameID, Color value) { }
    }

    public static class Shader
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        public static int PropertyToID(string name) => ids.TryGetValue(name, out int id) ? id : ids[name] = ids.Count + 1;
    }

    public class Renderer : Component
    {
        public bool enabled = true;

        public void SetPropertyBlock(MaterialPropertyBlock block) { }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class MeshRenderer : Renderer { }

    /// <summary>Particles are drawn by the renderer, which is not here.</summary>
    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class Camera : Behaviour
    {
        public float nearClipPlane = 0.3f;
        const float orthographicSize = 5f, aspect = 16f / 9f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera cam) return cam;
                return null;
            }
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 p = transform.position;
            // Rotation is ignored and the view is always orthographic with size 5 and a 16:9
            // aspect, unlike Unity, which uses the camera's own projection, aspect and facing.
            return new Vector3(p.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>Host hook: the names of the clips played since the host last read them.</summary>
        public static readonly List<string> played = new List<string>();
        public AudioClip clip;

        public void Play() => played.Add(clip?.name);
    }

    public class Canvas : Behaviour { }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // Camera, rotation and scale are ignored and the result is always true, unlike Unity,
            // which projects the point through the camera onto the rectangle's plane and returns
            // false when it misses.
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1f;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Camera pressEventCamera;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    using System;

    public class AsyncOperation
    {
        public float progress;
        public bool isDone;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static (string name, AsyncOperation op)? pending;
        /// <summary>Host hook: the name of the scene loaded last.</summary>
        public static string current;

        /// <summary>Host hook: the builder of a scene's objects.</summary>
        public static void RegisterScene(string name, Action builder) => builders[name] = builder;

        public static void LoadScene(string name) => LoadSceneAsync(name);

        public static AsyncOperation LoadSceneAsync(string name)
        {
            var op = new AsyncOperation();
            pending = (name, op);
            return op;
        }

        /// <summary>Host hook: loads a scene at once.</summary>
        public static void Load(string name)
        {
            Engine.ClearScene();
            current = name;
            Engine.Build(builders[name]);
        }

        internal static void RunPendingLoad()
        {
            if (pending == null) return;
            var (name, op) = pending.Value;
            pending = null;
            Load(name);
            op.progress = 1f;
            op.isDone = true;
        }
    }
}
