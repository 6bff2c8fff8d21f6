// A plain stand-in for the Unity engine (no Unity runs here): values, input, camera, sound and UI that only hold what the code sets.
using System.Linq;

namespace UnityEngine {
    public struct Vector2 {
        public float x, y;
        public static Vector2 up => new Vector2(0, 1);

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        public static float Distance(Vector2 a, Vector2 b) => (float)System.Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Quaternion {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color {
        public float r, g, b, a;
        public static Color green => new Color { g = 1, a = 1 };
        public static Color red => new Color { r = 1, a = 1 };
    }

    public struct Color32 {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c) => new Color { r = c.r / 255f, g = c.g / 255f, b = c.b / 255f, a = c.a / 255f };
    }

    public static class Random {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// Unlike Unity, whose float Range can return max, this never reaches max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public class HeaderAttribute : System.Attribute {
        public HeaderAttribute(string header) { }
    }

    public static class Screen {
        public const int width = 600, height = 800;
    }

    public static class Input {
        // Set by the host.
        public static Vector3 mousePosition;
        public static bool fingerDown;

        public static bool GetMouseButton(int button) => button == 0 && fingerDown;
    }

    public class Camera : Component {
        public Color backgroundColor;
        public float orthographicSize = 5;

        /// <summary>
        /// Unity picks the first enabled camera tagged MainCamera; this takes any first Camera.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();

        float unit => 2 * orthographicSize / Screen.height;

        /// <summary>
        /// Unity projects by the camera's own mode. This always maps orthographically and ignores
        /// z: with size 5 one pixel is 0.0125 units, so (600,800) lands 3.75 right of and 5 above
        /// the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) {
            return transform.position + new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit);
        }

        public Vector3 WorldToScreenPoint(Vector3 p) {
            Vector3 d = p - transform.position;
            return new Vector3(d.x / unit + Screen.width / 2f, d.y / unit + Screen.height / 2f);
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Component {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying;

        public void Play() {
            isPlaying = true;
        }
    }

    public static class AudioListener {
        public static float volume = 1;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component {
        public Sprite sprite;
    }
}

namespace UnityEngine.Events {
    public class UnityEvent {
        System.Action listeners;

        public void AddListener(System.Action call) {
            listeners += call;
        }

        public void Invoke() {
            listeners?.Invoke();
        }
    }
}

namespace UnityEngine.UI {
    public class Text : Component {
        public string text = "";
        public Color color;
    }

    public class Image : Component {
        public Sprite sprite;
    }

    public class Button : Component {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}
