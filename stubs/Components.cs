// Stand-in for Unity's camera, rendering, audio, animation and GUI components. Nothing is drawn
// or heard: they keep the values the scripts set, and the camera does real projection math.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public bool orthographic;
        public float orthographicSize = 5;
        public int cullingMask = -1;
        public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);

        // The enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Engine.objects)
                    if (g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        // Half the view's height at depth z: orthographicSize at any depth, or widening with the field of view.
        float HalfHeight(float z) => orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        float Aspect => (float)Screen.width / Screen.height;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float half = HalfHeight(p.z);
            return new Vector3((p.x / (half * Aspect) + 1) / 2, (p.y / half + 1) / 2, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        // Camera space of a screen point at depth z.
        Vector3 Local(Vector3 screen, float z) =>
            new Vector3((screen.x / Screen.width * 2 - 1) * HalfHeight(z) * Aspect, (screen.y / Screen.height * 2 - 1) * HalfHeight(z), z);

        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation * Local(position, position.z);
        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), transform.rotation * (Local(position, 1) - Local(position, 0)));
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public int sortingLayerID;
        [NonSerialized] Material own;
        public Material material => own ??= new Material();
    }

    public class Sprite : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip here is 1 s long, unlike Unity, where length is the clip's real duration.
        /// Sounds that GameData destroys after clip.length therefore go one second after they
        /// start.
        /// </summary>
        public float length = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Here isPlaying stays true until Pause or Stop is called. In Unity it turns false once a
        /// clip that doesn't loop has finished.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
    }

    public struct AnimatorStateInfo
    {
        public int nameHash;
    }

    // Clips and state machines are not here: the host plays the states that they would reach.
    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, float> values = new Dictionary<string, float>();
        int state = StringToHash("Base Layer.");
        bool fading;

        public static int StringToHash(string name)
        {
            int hash = 17;
            foreach (char c in name) hash = hash * 31 + c;
            return hash;
        }

        public void SetBool(string name, bool value) => values[name] = value ? 1 : 0;
        public bool GetBool(string name) => values.TryGetValue(name, out float v) && v != 0;
        public void SetFloat(string name, float value) => values[name] = value;
        public void Play(string stateName) { state = StringToHash("Base Layer." + stateName); fading = false; }
        // A fade toward stateName: the current state stays until the host plays the next one.
        public void CrossFade(string stateName, float normalizedTransitionDuration) => fading = true;
        public bool IsInTransition(int layerIndex) => fading;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { nameHash = state };
    }

    public class AnimationState
    {
        public float time;
        public float speed = 1;
    }

    public class Animation : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public bool isPlaying { get; private set; }

        public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : states[name] = new AnimationState();
        /// <summary>
        /// The named animation is ignored here, and isPlaying stays true once set. Unity plays that
        /// clip and reports false when it ends.
        /// </summary>
        public bool Play() { isPlaying = true; return true; }
        public bool Play(string animation) => Play();
    }

    public static class GUI
    {
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            float c = Mathf.Cos(angle * Mathf.Deg2Rad), s = Mathf.Sin(angle * Mathf.Deg2Rad);
            Matrix4x4 about = Matrix4x4.Planar(c, -s, s, c, pivotPoint.x - c * pivotPoint.x + s * pivotPoint.y, pivotPoint.y - s * pivotPoint.x - c * pivotPoint.y);
            GUI.matrix = about * GUI.matrix;
        }
    }
}
