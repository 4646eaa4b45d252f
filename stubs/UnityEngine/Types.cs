// Stand-in of the Unity engine: the values, assets, components and services the game's scripts use.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Plain value types and fixed-value services stand in for the engine. Time, screen size and
    /// input come from fixed numbers or from Engine's fields. Sounds, URLs and quitting are written
    /// to Engine's record instead of taking effect.
    /// </summary>
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero
        {
            get { return new Vector2(0f, 0f); }
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0f);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ")";
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3(float x, float y) : this(x, y, 0f)
        {
        }

        public static Vector3 zero
        {
            get { return new Vector3(0f, 0f, 0f); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }
    }

    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Vector4 zero
        {
            get { return new Vector4(0f, 0f, 0f, 0f); }
        }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(Vector3 euler)
        {
            return new Quaternion { eulerAngles = euler };
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1f, 1f, 1f, 1f); }
        }

        public static implicit operator Vector4(Color c)
        {
            return new Vector4(c.r, c.g, c.b, c.a);
        }

        public static implicit operator Color(Vector4 v)
        {
            return new Color(v.x, v.y, v.z, v.w);
        }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class TextAsset : Object
    {
        public byte[] bytes;
    }

    public class AudioClip : Object
    {
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            // Returns the first enabled Camera on an active object, unlike Unity, which picks the
            // camera tagged MainCamera.
            get
            {
                foreach (GameObject gameObject in Engine.Active())
                {
                    Camera camera = gameObject.GetComponent<Camera>();
                    if (camera && camera.enabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;

        /// <summary>the material the renderer draws with; fully transparent hides it</summary>
        public Material sharedMaterial;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;

        public Vector2 size;

        public Color color = Color.white;
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = new Vector2(1f, 1f);
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>records the clip's name as a sound heard, unless the listener is muted</summary>
        public void Play()
        {
            if (AudioListener.volume > 0f)
            {
                Engine.Record("sound: " + (clip ? clip.name : name));
            }
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static Vector3 mousePosition
        {
            get { return Engine.mousePosition; }
        }

        public static bool GetMouseButton(int button)
        {
            // Only the left button (0) is modelled; any other button gives false.
            return button == 0 && Engine.mouseHeld;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keysDown.Contains(key);
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            // Fixed at one sixtieth of a second, unlike Unity, where it is the real frame time.
            get { return 1f / 60f; }
        }

        public static float time
        {
            get { return (float)Engine.time; }
        }
    }

    public static class Screen
    {
        public static int width
        {
            // The screen size is fixed here, whatever the window.
            get { return 720; }
        }

        public static int height
        {
            get { return 1280; }
        }
    }

    public static class Application
    {
        /// <summary>
        /// Records the URL instead of opening it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Engine.Record("url: " + url);
        }

        public static void Quit()
        {
            Engine.Record("quit");
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Log(message);
        }
    }

    /// <summary>settings kept in memory for the run, with Unity's defaults for missing keys</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            values.Remove(key);
        }

        public static void DeleteAll()
        {
            values.Clear();
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static int GetInt(string key)
        {
            return values.TryGetValue(key, out object value) && value is int number ? number : 0;
        }

        public static float GetFloat(string key)
        {
            return values.TryGetValue(key, out object value) && value is float number ? number : 0f;
        }

        public static string GetString(string key)
        {
            return values.TryGetValue(key, out object value) && value is string text ? text : string.Empty;
        }
    }

    /// <summary>assets under Resources/ beside the program: each path.bytes is a TextAsset</summary>
    public static class Resources
    {
        static string Folder(string path)
        {
            return Path.Combine(AppContext.BaseDirectory, "Resources", path);
        }

        public static Object Load(string path)
        {
            string file = Folder(path) + ".bytes";
            if (!File.Exists(file))
            {
                return null;
            }
            return new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> found = new List<T>();
            if (Directory.Exists(Folder(path)))
            {
                foreach (string file in Directory.GetFiles(Folder(path), "*.bytes"))
                {
                    if (Load(Path.Combine(path, Path.GetFileNameWithoutExtension(file))) is T asset)
                    {
                        found.Add(asset);
                    }
                }
            }
            return found.ToArray();
        }
    }
}
