// Stand-in for the Unity engine's built-in components, assets and attributes (not Unity): they keep
// the state that the scripts set, and render nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class Animator : Behaviour
    {
        /// <summary>The state that it was last told to play since it was last enabled.</summary>
        public string state;

        void OnEnable() { state = null; }

        public void Play(string stateName) { state = stateName; }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1, pitch = 1;
        public AudioClip clip;
        public bool isPlaying;

        /// <summary>
        /// Nothing in this stub sets isPlaying back to false. In Unity, it turns false once the
        /// clip ends or Stop is called.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class Camera : Behaviour
    {
        public float aspect;

        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); } }
    }

    public class Material
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color> { { "_Color", Color.white } };

        public bool HasProperty(string name) { return colors.ContainsKey(name); }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { return colors[name]; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    /// <summary>Alive while it plays, for its duration; it plays on enable.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1;
        public bool enableEmission = true;
        [NonSerialized] float startTime = float.NegativeInfinity;

        void OnEnable() { Play(false); }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }) ps.startTime = Time.time;
        }

        /// <summary>
        /// Here playback ends duration seconds after Play, whatever the looping setting. In Unity,
        /// a looping system, as new ones are by default, keeps playing.
        /// </summary>
        public bool isPlaying { get { return Time.time - startTime < duration; } }

        public bool IsAlive(bool withChildren = true)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>().Any(ps => ps.isPlaying) : isPlaying;
        }
    }

    public static class Gizmos
    {
        /// <summary>
        /// Draws nothing, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public class SerializeField : Attribute { }

    public class SelectionBase : Attribute { }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    /// <summary>Adding a script adds the components that it names, when they are missing.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;

        public RequireComponent(Type type0, Type type1 = null, Type type2 = null) { m_Type0 = type0; m_Type1 = type1; m_Type2 = type2; }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>SceneLoader only names this namespace; scenes load through Application.</summary>
    public static class SceneManager { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction a in listeners.ToList()) a(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public float fillAmount = 1;
        public int fillOrigin;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// A plain field: Unity's Slider.value clamps to minValue and maxValue and raises
        /// onValueChanged, and this stub does neither.
        /// </summary>
        public float value;
    }

    public class VerticalLayoutGroup : Behaviour { }

    public class ContentSizeFitter : Behaviour { }

    public class ToggleGroup : Behaviour { }
}
