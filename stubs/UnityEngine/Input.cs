// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode: one pointer (mouse button 0 = touch 0) and keys,
// fed frame by frame from a queue that the start and the tests fill through UnityEngine.StandIn.Pointer and Keys.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public enum KeyCode { None = 0, Escape = 27, Menu = 319 }

    public static class Input
    {
        public static Vector3 mousePosition => Pointer.position;
        public static bool GetMouseButton(int button) => button == 0 && Pointer.held;
        public static bool GetMouseButtonDown(int button) => button == 0 && Pointer.down;
        public static bool GetMouseButtonUp(int button) => button == 0 && Pointer.up;
        public static int touchCount => Pointer.touches.Length;
        public static Touch[] touches => (Touch[])Pointer.touches.Clone();
        public static Touch GetTouch(int index) => Pointer.touches[index];
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool GetKey(KeyCode key) => Keys.held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Keys.down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => Keys.up.Contains(key);
    }
}

namespace UnityEngine.StandIn
{
    /// The player's finger (or mouse). Each queued step is what Input reports on one later frame, in order:
    /// a press shows as button down + touch Began; a held pointer as touch Moved (or Stationary) with its
    /// deltaPosition; a release as button up + touch Ended, and no touch on the frame after.
    public static class Pointer
    {
        enum Kind { Press, Move, Release }
        static readonly Queue<(Kind kind, Vector2 at)> queue = new Queue<(Kind, Vector2)>();
        internal static Vector2 position;
        internal static bool held, down, up;
        internal static Touch[] touches = new Touch[0];

        static Pointer() { Engine.Resetting += () => { queue.Clear(); position = Vector2.zero; held = down = up = false; touches = new Touch[0]; }; }

        public static void Press(Vector2 screen) => queue.Enqueue((Kind.Press, screen));
        public static void Move(Vector2 screen) => queue.Enqueue((Kind.Move, screen));
        public static void Release() => queue.Enqueue((Kind.Release, default));
        /// Press and release: two frames.
        public static void Tap(Vector2 screen) { Press(screen); Release(); }
        /// Press at `from`, move to `to` in `steps` frames, rest there `hold` frames, release.
        public static void Drag(Vector2 from, Vector2 to, int steps = 10, int hold = 0)
        {
            Press(from);
            for (int i = 1; i <= steps; i++) Move(from + (to - from) * ((float)i / steps));
            for (int i = 0; i < hold; i++) Move(to);
            Release();
        }
        /// Steps not yet reported by Input.
        public static int Queued => queue.Count;

        /// The screen point of an object: a UI object's rect centre (through its canvas), else its position through Camera.main.
        public static Vector2 ScreenPointOf(GameObject go)
        {
            var canvas = go.GetComponentInParent<Canvas>();
            if (go.transform is RectTransform rt && canvas != null)
                return RectTransformUtility.WorldToScreenPoint(canvas.rootCanvas.EventCamera, rt.TransformPoint(rt.rect.center));
            var cam = Camera.main;
            return cam != null ? (Vector2)cam.WorldToScreenPoint(go.transform.position) : (Vector2)go.transform.position;
        }

        internal static void Advance()
        {
            down = up = false;
            var delta = Vector2.zero;
            bool ended = false;
            if (queue.Count > 0)
            {
                var (kind, at) = queue.Peek();
                if (kind == Kind.Press && held) { held = false; up = ended = true; }
                else
                {
                    queue.Dequeue();
                    if (kind == Kind.Press) { held = down = true; position = at; }
                    else if (kind == Kind.Move) { delta = at - position; position = at; }
                    else if (held) { held = false; up = ended = true; }
                }
            }
            if (!held && !ended) { touches = new Touch[0]; return; }
            var phase = ended ? TouchPhase.Ended : down ? TouchPhase.Began : delta != Vector2.zero ? TouchPhase.Moved : TouchPhase.Stationary;
            touches = new[] { new Touch { fingerId = 0, position = position, deltaPosition = delta, phase = phase, tapCount = 1 } };
        }
    }

    /// Keys: a queued key is down (and held) on one frame and up on the next.
    public static class Keys
    {
        static readonly Queue<KeyCode> queue = new Queue<KeyCode>();
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        static Keys() { Engine.Resetting += () => { queue.Clear(); held.Clear(); down.Clear(); up.Clear(); }; }

        public static void Press(KeyCode key) => queue.Enqueue(key);
        public static int Queued => queue.Count;

        internal static void Advance()
        {
            down.Clear();
            up.Clear();
            up.UnionWith(held);
            held.Clear();
            if (queue.Count > 0) { var k = queue.Dequeue(); down.Add(k); held.Add(k); }
        }
    }

    public static partial class Engine
    {
        static partial void ReadInput()
        {
            Pointer.Advance();
            Keys.Advance();
        }
    }
}
