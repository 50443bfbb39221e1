// Stand-in for the Unity engine: camera, renderers, animator, text, audio, assets, input, time and the application.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    // Orthographic, on an 800 x 600 screen, looking along +z.
    public class Camera : Behaviour
    {
        internal const float Width = 800, Height = 600;

        public static Camera main => Host.Find(o => o.tag == "MainCamera" && o.GetComponent<Camera>() != null)?.GetComponent<Camera>();

        public float orthographicSize { get; set; } = 5;
        public float aspect => Width / Height;

        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + new Vector3(
            (position.x / Width - 0.5f) * 2 * orthographicSize * aspect, (position.y / Height - 0.5f) * 2 * orthographicSize, position.z);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3((d.x / (2 * orthographicSize * aspect) + 0.5f) * Width, (d.y / (2 * orthographicSize) + 0.5f) * Height, d.z);
        }

        public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), Vector3.forward);
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        // A one-unit square times the scale.
        public Bounds bounds => new Bounds(transform.position, new Vector3(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y), 0));
    }

    public class MeshRenderer : Renderer { }

    // Keeps the parameters by name; plays nothing.
    public class Animator : Behaviour
    {
        [NonSerialized] private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetTrigger(string name) => parameters[name] = true;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object value) && value is int i ? i : 0;
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    // Plays nothing; the host log tells when a source starts and stops.
    public class AudioSource : Behaviour
    {
        private int plays;

        public bool loop { get; set; }
        public float volume { get; set; } = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            plays++;
            isPlaying = true;
            Host.Log("play " + name);
        }

        public void PlayDelayed(float delay)
        {
            int play = ++plays;
            Host.Schedule(this, delay, () => { if (play == plays) Play(); });
        }

        public void Stop()
        {
            plays++;
            if (isPlaying)
                Host.Log("stop " + name);
            isPlaying = false;
        }
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        public int width { get; }
        public int height { get; }
    }

    public class Sprite : Object { }

    public class Material : Object { }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Host.Log("cursor " + (texture ? texture.name : "none"));
    }

    public static class Resources
    {
        // A Material named path when Resources/path.mat ships beside the program.
        public static Object Load(string path)
            => File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".mat")) ? new Material { name = path } : null;
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; }

        /// <summary>
        /// Unlike Unity's, which closes the player, this only sets Host.quit and logs "quit".
        /// </summary>
        public static void Quit()
        {
            Host.quit = true;
            Host.Log("quit");
        }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Every frame counts as 0.02 s scaled by timeScale, so a timeScale of 0 gives 0. Unity
        /// measures the real frame time instead.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;
        public static float time => (float)Host.time;
    }

    public enum KeyCode { None, A, D, E, G, R, S, W, Space, Escape, UpArrow, DownArrow, RightArrow, LeftArrow }

    // The host presses and releases keys and the left button and moves the mouse.
    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static bool mouseHeld, mouseDown, mouseUp;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyDown(string name) => down.Contains(Enum.Parse<KeyCode>(name, true));
        public static bool GetKeyUp(string name) => up.Contains(Enum.Parse<KeyCode>(name, true));
        public static bool GetButton(string buttonName) => buttonName == "Fire1" && mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

        // -1, 0 or 1.
        public static float GetAxis(string axisName) => axisName == "Horizontal"
            ? Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow)
            : Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);

        private static float Axis(KeyCode key, KeyCode arrow) => held.Contains(key) || held.Contains(arrow) ? 1 : 0;
    }
}
