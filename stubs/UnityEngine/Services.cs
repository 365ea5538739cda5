// A stand-in for Unity: time, input, preferences, screen, audio, sprites, animator, camera and
// the application. Nothing is drawn or heard; values are kept so that the game and tests see them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Engine parts that the host ticks once a frame.</summary>
    internal interface IFrameTick { void Tick(); }

    public static class Time
    {
        static double now;
        static float scale = 1f;

        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get { return (float)now; } }
        public static double timeAsDouble { get { return now; } }
        public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }

        internal static void Advance(float frame)
        {
            unscaledDeltaTime = frame;
            deltaTime = frame * scale;
            now += deltaTime;
        }

        internal static void Reset()
        {
            now = 0;
            scale = 1f;
            deltaTime = unscaledDeltaTime = 0f;
            fixedDeltaTime = 0.02f;
        }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Quote, Comma, Minus, Period, Slash,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Joystick1Button0, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4,
        Joystick1Button5, Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9,
        Joystick2Button0, Joystick2Button1, Joystick2Button2, Joystick2Button3, Joystick2Button4,
        Joystick2Button5, Joystick2Button6, Joystick2Button7, Joystick2Button8, Joystick2Button9,
    }

    /// <summary>Reads the keys, buttons and axes that the host sets through EngineHost.</summary>
    public static class Input
    {
        public static bool GetKey(KeyCode key) { return EngineHost.held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return EngineHost.held.Contains(key) && !EngineHost.heldBefore.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !EngineHost.held.Contains(key) && EngineHost.heldBefore.Contains(key); }
        public static bool GetButtonDown(string name) { return EngineHost.buttons.Contains(name) && !EngineHost.buttonsBefore.Contains(name); }
        /// <summary>
        /// An axis the host never set reads 0 here; Unity throws an ArgumentException for an axis
        /// name not defined in the input settings.
        /// </summary>
        public static float GetAxis(string name) { return EngineHost.axes.TryGetValue(name, out float v) ? v : 0f; }

        public static bool anyKeyDown
        {
            get
            {
                foreach (KeyCode k in EngineHost.held) if (!EngineHost.heldBefore.Contains(k)) return true;
                return false;
            }
        }
    }

    /// <summary>Kept in memory for the run; Get of a missing key gives "" or 0.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetString(string key, string value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void DeleteAll() { values.Clear(); }
        /// <summary>
        /// Does nothing; Unity's Save writes the preferences to disk.
        /// </summary>
        public static void Save() { }
    }

    public static class Screen
    {
        /// <summary>
        /// Both size properties are settable here, with fixed 1920 by 1080 defaults; Unity's
        /// Screen.width and height are read-only and report the actual window.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Application
    {
        /// <summary>Set by Quit; the host's run loop ends on it.</summary>
        public static bool isQuitting { get; internal set; }
        public static void Quit() { isQuitting = true; }
    }

    public class AudioClip : Object
    {
        public AudioClip() { }
        public AudioClip(string name) { this.name = name; }
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }

    /// <summary>Plays nothing; keeps what was played, for the host.</summary>
    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play() { played.Add(clip); }
    }

    public class Sprite : Object
    {
        public Sprite() { }
        public Sprite(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type = AnimatorControllerParameterType.Bool;
    }

    /// <summary>
    /// Plays no clips: keeps its bool parameters. An animation event (AddEvent) is host data: when
    /// a bool turns true (or, with no bool, when the Animator first ticks), the method is sent to
    /// this GameObject after the given seconds of scaled time, again every interval while looping.
    /// </summary>
    public class Animator : Behaviour, IFrameTick
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly List<AnimationEvent> events = new List<AnimationEvent>();

        class AnimationEvent
        {
            public string parameter, method;
            public float seconds;
            public bool loop;
                public double since = -1;
            public int fired;
        }

        /// <summary>
        /// Creates the parameter on first use; Unity's SetBool on a name the controller lacks only
        /// logs a warning.
        /// </summary>
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }

        /// <summary>
        /// Lists only the names SetBool has stored, each typed Bool; Unity's lists the controller's
        /// declared parameters of every type.
        /// </summary>
        public AnimatorControllerParameter[] parameters
        {
            get
            {
                List<AnimatorControllerParameter> list = new List<AnimatorControllerParameter>();
                foreach (string key in bools.Keys) list.Add(new AnimatorControllerParameter { name = key });
                return list.ToArray();
            }
        }

        /// <summary>Host: an animation event on the clip that plays while parameter is true (null: the first state).</summary>
        public void AddEvent(string parameter, float seconds, string method, bool loop = false)
        {
            events.Add(new AnimationEvent { parameter = parameter, seconds = seconds, method = method, loop = loop });
        }

        void IFrameTick.Tick()
        {
            foreach (AnimationEvent e in events.ToArray())
            {
                bool playing = e.parameter == null ? true : GetBool(e.parameter);
                if (!playing) { if (e.parameter != null) { e.since = -1; e.fired = 0; } continue; }
                if (e.since < 0) e.since = Time.timeAsDouble;
                double due = e.since + e.seconds * (e.fired + 1);
                if ((e.fired == 0 || e.loop) && Time.timeAsDouble >= due - 1e-6)
                {
                    e.fired++;
                    gameObject.SendMessage(e.method, null, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The camera on the active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                // The Camera is returned even when disabled; Unity's main is the first enabled
                // Camera tagged MainCamera.
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
    }

    public class AsyncOperation
    {
        internal string sceneName;
        internal int frames;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = EngineHost.ActiveScene }; }
        /// <summary>Switches at the end of this frame.</summary>
        public static void LoadScene(string sceneName) { EngineHost.RequestLoad(sceneName); }
        /// <summary>Progress rises over a few frames; isDone turns true when the scene switches.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) { return EngineHost.RequestLoadAsync(sceneName); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour, IFrameTick
    {
        public Color color = Color.white;
        float fadeFrom, fadeTo, fadeDuration, fadeElapsed = -1;
        bool fadeUnscaled;

        /// <summary>Moves the colour's alpha to alpha over duration seconds.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fadeFrom = color.a;
            fadeTo = alpha;
            fadeDuration = duration;
            fadeUnscaled = ignoreTimeScale;
            fadeElapsed = 0;
            if (duration <= 0) { color.a = alpha; fadeElapsed = -1; }
        }

        void IFrameTick.Tick()
        {
            if (fadeElapsed < 0) return;
            fadeElapsed += fadeUnscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            color.a = Mathf.Lerp(fadeFrom, fadeTo, fadeElapsed / fadeDuration);
            if (fadeElapsed >= fadeDuration) fadeElapsed = -1;
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1f;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        public float minValue = 0f, maxValue = 1f;
        float current;
        public float value { get { return current; } set { current = Mathf.Clamp(value, minValue, maxValue); } }
    }
}
