// Stand-in for the Unity engine's (UnityEngine) application, settings, time, input and immediate-mode
// GUI. The GUI draws nothing: it lists what was drawn for the host, and a button answers the host's click.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        /// <summary>Loads the level at the end of the frame.</summary>
        public static void LoadLevel(int index) => Host.pendingLevel = index;

        /// <summary>Remembers and prints the address; nothing is opened.</summary>
        public static void OpenURL(string url)
        {
            Host.openedURL = url;
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            // Unity's Quit closes the player, but here it only sets Host.quitRequested and logs.
            Host.quitRequested = true;
            Debug.Log("Application.Quit");
        }
    }

    /// <summary>Settings kept as key=value lines in a file, read at first use and written on Save.</summary>
    public static class PlayerPrefs
    {
        static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, string> prefs;

        public static string path
        {
            get => file;
            set
            {
                file = value;
                prefs = null;
            }
        }

        static Dictionary<string, string> Prefs => prefs ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1])
            : new Dictionary<string, string>();

        public static string GetString(string key) => Prefs.TryGetValue(key, out string value) ? value : "";

        public static int GetInt(string key) => int.TryParse(GetString(key), out int value) ? value : 0;

        public static void SetString(string key, string value) => Prefs[key] = value;

        /// <summary>
        /// Unity also writes prefs when the application quits, but this stub writes them only here.
        /// </summary>
        public static void Save() => File.WriteAllLines(file, Prefs.Select(pair => pair.Key + "=" + pair.Value));
    }

    public static class Screen
    {
        /// <summary>
        /// These are fields the host can set, 1280x720 by default. Unity's are read-only properties
        /// that give the real display size.
        /// </summary>
        public static int width = 1280, height = 720;
    }

    public static class Time
    {
        internal static double clock;

        public static float deltaTime { get; internal set; }
        public static float time => (float)clock;
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        /// <summary>
        /// Any string is accepted as a key here, while Unity throws for names that are not known
        /// keys.
        /// </summary>
        public static bool GetKeyDown(string name) => Host.pressed.Contains(name);

        public static bool GetButton(string buttonName) => Host.held.Contains(buttonName);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class GUI
    {
        static Vector2 group;

        public static GUISkin skin;

        static Rect Add(string kind, Rect position, object content)
        {
            Rect onScreen = new Rect(position.x + group.x, position.y + group.y, position.width, position.height);
            Host.gui.Add((kind, onScreen, content));
            return onScreen;
        }

        public static void DrawTexture(Rect position, Texture image) => Add("DrawTexture", position, image);

        public static void Label(Rect position, string text, GUIStyle style) => Add("Label", position, text);

        public static void Box(Rect position, string text, GUIStyle style) => Add("Box", position, text);

        /// <summary>True when the host's click of this frame falls in the button.</summary>
        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            Rect onScreen = Add("Button", position, image);
            return Host.click is Vector2 click && onScreen.Contains(click);
        }

        public static void BeginGroup(Rect position, GUIStyle style) => group = new Vector2(position.x, position.y);

        public static void EndGroup() => group = new Vector2();
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;

        public Vector2 CalcSize(GUIContent content) => new Vector2(content.text.Length * fontSize / 2f, fontSize * 1.2f);
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIContent
    {
        public string text;

        public GUIContent(string text) => this.text = text;
    }

    public class GUISkin : Object
    {
        public GUIStyle[] customStyles;
    }
}
