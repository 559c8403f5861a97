// Stand-in for Unity's runtime services: Time, legacy Input and KeyCode, Event for OnGUI, Cursor,
// Application, SystemInfo, Debug, Gizmos, Camera, Sprite, the yield instructions and the attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Inside FixedUpdate, time and deltaTime are those of the fixed step being run.
    public static class Time
    {
        static float frameTime, frameDeltaTime, fixedTime, unstepped;
        static bool inFixedStep;
        public static float time => inFixedStep ? fixedTime : frameTime;
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDeltaTime;
        public static float unscaledTime { get; private set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            unscaledTime += dt;
            frameDeltaTime = dt * timeScale;
            frameTime += frameDeltaTime;
            unstepped += frameDeltaTime;
            frameCount++;
        }

        // Takes the next fixed step if a whole one of game time is left unstepped (a little slack for
        // rounding); false once the fixed steps have caught up with the frame.
        internal static bool NextFixedStep()
        {
            inFixedStep = fixedDeltaTime > 0 && unstepped > fixedDeltaTime - 1e-5f;
            if (!inFixedStep) return false;
            unstepped -= fixedDeltaTime;
            fixedTime += fixedDeltaTime;
            return true;
        }

        internal static void Reset()
        {
            frameTime = frameDeltaTime = fixedTime = unstepped = unscaledTime = 0;
            inFixedStep = false;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    // The legacy input manager: the host presses and releases keys and sets named axes.
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void Press(KeyCode key)
        {
            if (held.Add(key)) down.Add(key);
        }

        public static void Release(KeyCode key)
        {
            if (held.Remove(key)) up.Add(key);
        }

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        /// <summary>
        /// An axis name that was never set reads 0 here. Unity throws an ArgumentException for an
        /// axis not set up in the input manager.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        /// <summary>
        /// This returns the same value as GetAxis. In Unity the raw value skips the smoothing that
        /// GetAxis applies.
        /// </summary>
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            EndFrame();
            axes.Clear();
        }
    }

    public enum EventType { MouseDown, MouseUp, KeyDown, KeyUp, Repaint }

    public class Event
    {
        internal static readonly List<Event> queue = new List<Event>();
        public static Event current { get; internal set; }
        public EventType type;
        public KeyCode keyCode;
        public int button;
        public bool isKey => type == EventType.KeyDown || type == EventType.KeyUp;
        public bool isMouse => type == EventType.MouseDown || type == EventType.MouseUp;

        // The host queues a key or mouse event for the next frame's OnGUI.
        public static void Queue(Event e) => queue.Add(e);
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Application
    {
        public static bool quitRequested;
        public static string persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "West Arctica");
        public static void Quit() => quitRequested = true;
    }

    public static class SystemInfo
    {
        public static string operatingSystem = System.Runtime.InteropServices.RuntimeInformation.OSDescription;
    }

    public static class Debug
    {
        public static readonly List<string> logs = new List<string>();

        public static void Log(object message) => Write("", message);
        public static void LogError(object message) => Write("Error: ", message);

        static void Write(string level, object message)
        {
            logs.Add(level + message);
            Console.WriteLine(level + message);
        }

        /// <summary>
        /// Both methods draw nothing here, while Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0) { }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        // What was drawn, in its colour, for the host to read.
        public static readonly List<(Color color, Vector3 center, Vector3 size)> drawn = new List<(Color, Vector3, Vector3)>();
        public static void DrawWireCube(Vector3 center, Vector3 size) => drawn.Add((color, center, size));
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var c in Object.FindObjectsOfType<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
    }

    public class Sprite : Object { }

    public class YieldInstruction { }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        internal float until;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        internal readonly float seconds;
        internal float until;
        public WaitForSecondsRealtime(float time) { seconds = time; }
        public override bool keepWaiting => Time.unscaledTime < until;
    }

    public class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public abstract class PropertyAttribute : Attribute { }
    /// <summary>
    /// The header text is dropped here, while Unity's HeaderAttribute keeps it in a public header
    /// field. The tooltip and range arguments below are dropped too, where Unity keeps them as
    /// tooltip, min and max.
    /// </summary>
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
