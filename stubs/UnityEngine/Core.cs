// Stand-in for the Unity engine, which can't run here: time, logging, the application, input,
// resources and the engine's enums, with the members that the game and its host call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }

    public static class Application
    {
        private static string dataPath = Path.Combine(Directory.GetCurrentDirectory(), "playerdata");

        /// <summary>
        /// The host sets the folder; the stand-in makes it.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; }
        }

        /// <summary>
        /// The language of the current UI culture, Unknown when it names none of Unity's.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                while (!culture.IsNeutralCulture && culture.Parent != culture && !string.IsNullOrEmpty(culture.Parent.Name))
                {
                    culture = culture.Parent;
                }
                SystemLanguage language;
                return Enum.TryParse(culture.EnglishName, out language) ? language : SystemLanguage.Unknown;
            }
        }

        public static int targetFrameRate = -1;

        /// <summary>
        /// No browser is here: the address is printed.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("open " + url);
        }

        public static void Quit()
        {
            PlayerLoop.Message("OnApplicationQuit");
            PlayerLoop.quitRequested = true;
        }
    }

    public enum SystemLanguage
    {
        Arabic, Chinese, Czech, Danish, Dutch, English, Finnish, French, German, Greek, Hungarian,
        Italian, Japanese, Korean, Norwegian, Polish, Portuguese, Russian, Slovenian, Spanish, Swedish,
        Turkish, Ukrainian, Unknown
    }

    public enum KeyCode
    {
        Return, Escape, Space
    }

    public enum TouchPhase
    {
        Began, Ended
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        public Vector3 gravity { get; set; }
    }

    /// <summary>
    /// The host feeds touches and keys for one frame at a time; the gyro keeps its gravity until
    /// changed.
    /// </summary>
    public static class Input
    {
        private static readonly List<Touch> touches = new List<Touch>();
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Gyroscope gyro { get; private set; } = new Gyroscope();
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        /// <summary>
        /// Not part of Unity's API: a touch in the next frame.
        /// </summary>
        public static void AddTouch(TouchPhase phase, Vector2 position)
        {
            Touch touch = new Touch();
            touch.phase = phase;
            touch.position = position;
            touches.Add(touch);
        }

        /// <summary>
        /// Not part of Unity's API: a key pressed in the next frame.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        internal static void EndFrame()
        {
            touches.Clear();
            keysDown.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            gyro = new Gyroscope();
        }
    }

    public enum WrapMode
    {
        Default = 0, Loop = 2
    }

    public enum FilterMode
    {
        Trilinear
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Reads Resources/path.txt beside the program as a TextAsset; null when there is none.
        /// </summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) : null;
        }
    }
}
