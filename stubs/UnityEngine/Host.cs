// Stand-in for the Unity engine's player loop: the host (the example or a test) runs frames, presses
// keys, holds buttons, clicks and reads what OnGUI drew. It is no part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<(double due, int frame, Object owner, Action run)> routines = new(), timers = new();
        internal static readonly HashSet<string> pressed = new HashSet<string>(), held = new HashSet<string>();
        internal static Vector2? click;
        internal static int pendingLevel = -1;

        /// <summary>What GUI.DrawTexture, Label, Box and Button drew in the last frame, in screen pixels.</summary>
        public static readonly List<(string kind, Rect rect, object content)> gui = new();
        /// <summary>The collider pairs that Physics.IgnoreCollision was given.</summary>
        public static readonly List<(Collider, Collider)> ignored = new();
        /// <summary>The live objects, in the order they were made.</summary>
        public static IReadOnlyList<GameObject> objects => GameObject.all;
        public static string openedURL;
        public static bool quitRequested;

        public static void Press(string key) => pressed.Add(key);

        public static void Hold(string button, bool down)
        {
            if (down) held.Add(button); else held.Remove(button);
        }

        public static void Click(float x, float y) => click = new Vector2(x, y);

        /// <summary>One frame, in Unity's order.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.clock += deltaTime;
            Time.frameCount++;
            foreach (MonoBehaviour script in Scripts())
            {
                if (!script.started && Running(script))
                {
                    script.started = true;
                    script.Call("Start");
                }
            }
            Each("Update");
            Run(routines);
            Run(timers);
            Each("LateUpdate");
            // As in Unity, OnGUI runs once for the click's event, where a button answers it, then
            // once more for the repaint, which is what the host reads.
            if (click != null)
            {
                Each("OnGUI");
                click = null;
            }
            gui.Clear();
            Each("OnGUI");
            pressed.Clear();
            if (pendingLevel >= 0)
            {
                Load();
            }
        }

        /// <summary>Clears the whole world, so each test starts empty.</summary>
        public static void Reset()
        {
            GameObject.all.ToList().ForEach(Object.Destroy);
            routines.Clear();
            timers.Clear();
            pressed.Clear();
            held.Clear();
            gui.Clear();
            ignored.Clear();
            Shader.keywords.Clear();
            click = null;
            pendingLevel = -1;
            openedURL = null;
            quitRequested = false;
            Application.loadedLevel = 0;
            Time.clock = 0;
            Time.frameCount = 0;
            Screen.width = 1280;
            Screen.height = 720;
        }

        internal static void Schedule(List<(double, int, Object, Action)> list, float delay, Object owner, Action run) =>
            list.Add((Time.clock + delay, Time.frameCount, owner, run));

        // Runs a coroutine to its next yield; WaitForSeconds waits in game time, anything else a frame.
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Schedule(routines, (routine.Current as WaitForSeconds)?.seconds ?? 0, owner, () => Step(owner, routine));
            }
        }

        static void Run(List<(double due, int frame, Object owner, Action run)> list)
        {
            foreach (var entry in list.ToArray().Where(e => e.due <= Time.clock && e.frame < Time.frameCount))
            {
                list.Remove(entry);
                if (entry.owner)
                {
                    entry.run();
                }
            }
        }

        static MonoBehaviour[] Scripts() => GameObject.all.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();

        // Only enabled scripts on active objects get Start, Update, LateUpdate and OnGUI.
        static bool Running(MonoBehaviour script) => script && script.enabled && script.gameObject.activeInHierarchy;

        static void Each(string methodName)
        {
            foreach (MonoBehaviour script in Scripts())
            {
                if (Running(script))
                {
                    script.Call(methodName);
                }
            }
        }

        static void Load()
        {
            int level = pendingLevel;
            pendingLevel = -1;
            foreach (GameObject g in GameObject.all.ToArray().Where(g => !g.transform.root.gameObject.kept))
            {
                Object.Destroy(g);
            }
            Application.loadedLevel = level;
            foreach (GameObject g in GameObject.all.ToArray())
            {
                g.SendMessage("OnLevelWasLoaded", level);
            }
        }
    }
}
