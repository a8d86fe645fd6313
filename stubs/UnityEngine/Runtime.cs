// Stand-in for the Unity engine (UnityEngine), written for this project: Debug, Time, Screen, Input,
// Random, Application, RenderSettings and the enums the scripts use. The host feeds them through Engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's static runtime services. GetKeyDown, GetKeyUp and the mouse-button versions
    /// compare this frame's set with the previous one, so the engine side must fill both sets on
    /// every frame.
    /// </summary>
    public enum TextAnchor { MiddleLeft, MiddleCenter }
    public enum TextAlignment { Left, Center }
    public enum TextureFormat { ARGB32 }
    public enum TouchPhase { Began, Ended }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, KeypadEnter = 271,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(Text(message));
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + Text(message));
        public static void LogError(object message) => Console.WriteLine("Error: " + Text(message));
        static string Text(object m) => m == null ? "Null" : m.ToString();
    }

    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1024 by 768, where Unity reports the actual screen size.
        /// </summary>
        public static int width => 1024;
        public static int height => 768;
    }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), prevKeys = new HashSet<KeyCode>();
        internal static HashSet<int> buttons = new HashSet<int>(), prevButtons = new HashSet<int>();

        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount => 0;
        public static Touch[] touches => new Touch[0];

        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !prevKeys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !keys.Contains(key) && prevKeys.Contains(key);
        public static bool GetMouseButton(int button) => buttons.Contains(button);
        public static bool GetMouseButtonDown(int button) => buttons.Contains(button) && !prevButtons.Contains(button);
        public static bool GetMouseButtonUp(int button) => !buttons.Contains(button) && prevButtons.Contains(button);
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0, so every run repeats the same numbers; Unity seeds its generator
        /// differently at each start.
        /// </summary>
        internal static System.Random rng = new System.Random(0);
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
        public static int Range(int min, int max) => min == max ? min : min < max ? rng.Next(min, max) : rng.Next(max + 1, min + 1);
    }

    public static class Application
    {
        public static void LoadLevel(string name) => Engine.pendingLevel = name;
        public static void Quit()
        {
            Console.WriteLine("Application quit");
            Engine.QuitRequested = true;
        }
    }

    public static class RenderSettings
    {
        public static float fogDensity = 0.01f;
    }
}
