// Stand-in for the Unity engine (not rebuilt): value types, the application, screen, input, the
// console, cameras and line renderers as plain data, as far as the Quatabex scripts use them.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 one => new Vector2(1, 1);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => $"({x:0.##}; {y:0.##})";
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public override string ToString() => $"({x:0.###}; {y:0.###}; {z:0.###})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public override string ToString() => $"RGBA({r:0.00}; {g:0.00}; {b:0.00}; {a:0.00})";
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public override string ToString() => $"(x:{x:0.##}; y:{y:0.##}; width:{width:0.##}; height:{height:0.##})";
    }

    public class Font : Object { }

    public enum RuntimePlatform { WindowsPlayer, LinuxPlayer, OSXPlayer }

    public static class Application
    {
        private static string dataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Quatabex");

        /// <summary>a folder of this machine, made where missing; tests may point it elsewhere</summary>
        public static string persistentDataPath
        {
            get => Directory.CreateDirectory(dataFolder).FullName.TrimEnd('/');
            // Settable in this stub, unlike Unity, where persistentDataPath is read-only.
            set => dataFolder = value;
        }
        public static string dataPath { get; set; } = AppContext.BaseDirectory.TrimEnd('/');
        /// <summary>
        /// Always LinuxPlayer in this stub, where Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        /// <summary>
        /// Only sets the flag that ends the frame loop, where Unity closes the player.
        /// </summary>
        public static void Quit() => PlayerLoop.quitRequested = true;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1400 by 1050, unlike Unity, where these give the current screen or window size.
        /// </summary>
        public static int width => 1400;
        public static int height => 1050;
    }

    /// <summary>
    /// Only Escape exists, unlike Unity's full set of key codes.
    /// </summary>
    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => PlayerLoop.keys.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.WriteLine(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
    }

    public static class Time
    {
        public static float deltaTime => PlayerLoop.frameTime;
    }

    public class Camera : Behaviour
    {
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public float fieldOfView { get; set; } = 60f;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class LineRenderer : Renderer
    {
        private readonly Dictionary<int, Vector3> positions = new Dictionary<int, Vector3>();

        public float startWidth { get; set; }
        public float endWidth { get; set; }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions.TryGetValue(index, out var p) ? p : Vector3.zero;
    }
}
