/*
 * Stands in for the Unity engine's modules that the scripts call: values, time, input, physics on
 * box colliders seen by cameras that look straight down, PlayerPrefs, the UI and scene loading.
 * Devices (audio, animation, the browser, quitting) print what they would do.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Equality here is exact, field by field, whereas Unity's == on Vector3 counts nearly equal
    /// vectors as equal.
    /// </summary>
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color white => new Color(1, 1, 1, 1);
        public static Color black => new Color(0, 0, 0, 1);

        public override string ToString() => FormattableString.Invariant($"RGBA({r}, {g}, {b}, {a})");
    }

    public record struct Ray(Vector3 origin, Vector3 direction);

    public struct RaycastHit
    {
        public Transform transform;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
        /// <summary>
        /// Unity's float Range can return the maximum; NextDouble stays below 1, so this one never
        /// does.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Print(message.ToString());
    }

    public static class Application
    {
        public static void OpenURL(string url) => Host.Print("opens " + url);

        public static void Quit()
        {
            Host.Print("the player quits");
            Host.quit = true;
        }
    }

    public enum KeyCode { None, Escape }

    /// <summary>
    /// The host sets the mouse position and the button or key pressed; a press lasts one frame.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static int buttonDown = -1;
        public static KeyCode keyDown;

        public static bool GetMouseButtonDown(int button) => button == buttonDown;
        public static bool GetKeyDown(KeyCode key) => key == keyDown;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    /// <summary>
    /// One value a key, read by GetInt or GetFloat; Save writes them to a file in the working
    /// folder, which the next run reads back.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static readonly Dictionary<string, double> values = new Dictionary<string, double>();

        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static int GetInt(string key) => (int)GetFloat(key);
        public static float GetFloat(string key) => values.TryGetValue(key, out double value) ? (float)value : 0;

        public static void Save()
        {
            File.WriteAllLines(FileName, values.Select(v => v.Key + " " + v.Value.ToString(CultureInfo.InvariantCulture)));
        }

        internal static void Load()
        {
            values.Clear();
            foreach (string[] line in File.Exists(FileName) ? File.ReadAllLines(FileName).Select(l => l.Split(' ')) : new string[0][])
            {
                values[line[0]] = double.Parse(line[1], CultureInfo.InvariantCulture);
            }
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public AudioClip clip;

        public void Play() => Host.Print(name + " plays " + clip?.name);
    }

    public class Animation : Behaviour
    {
        /// <summary>Where the object stands once a clip of that name has played.</summary>
        public Dictionary<string, Vector3> clips;

        public void Play(string animation)
        {
            Host.Print(name + " plays " + animation);
            if (clips.TryGetValue(animation, out Vector3 at))
            {
                transform.localPosition = at;
            }
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Unlike Unity, this ignores the camera's projection: the screen point's x and y become
        /// the world x and z directly under the camera, and the ray points straight down.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos) => new Ray(new Vector3(pos.x, transform.position.y, pos.y), new Vector3(0, -1, 0));
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public static class Physics
    {
        internal static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        /// <summary>
        /// The ray goes straight down, so the box it meets first is the highest one under it.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            // Unlike Unity, the ray's height and direction are ignored, and the hit carries only a
            // transform, with no point or distance.
            BoxCollider hit = Colliders()
                .Where(c => Math.Abs(c.transform.position.x - ray.origin.x) < c.size.x / 2 && Math.Abs(c.transform.position.z - ray.origin.z) < c.size.z / 2)
                .OrderByDescending(c => c.transform.position.y + c.size.y / 2).FirstOrDefault();
            hitInfo = new RaycastHit { transform = hit?.transform };
            return hit != null;
        }

        /// <summary>
        /// Sends the messages for the boxes that started or stopped overlapping since the last step.
        /// </summary>
        internal static void Step()
        {
            List<BoxCollider> boxes = Colliders();
            HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    if (Overlap(boxes[i], boxes[j]))
                    {
                        now.Add((boxes[i], boxes[j]));
                    }
                }
            }
            foreach ((BoxCollider a, BoxCollider b) in now.Except(touching).ToList())
            {
                Contact(a, b, "Enter");
            }
            foreach ((BoxCollider a, BoxCollider b) in touching.Except(now).ToList())
            {
                Contact(a, b, "Exit");
            }
            touching = now;
        }

        static void Contact(BoxCollider a, BoxCollider b, string phase)
        {
            // Unity sends these messages only when one of the pair has a Rigidbody, and it also
            // sends the Stay messages and OnCollisionExit; this stub needs no Rigidbody and sends
            // none of those.
            if (a.isTrigger || b.isTrigger)
            {
                Tell(a.gameObject, "OnTrigger" + phase, b);
                Tell(b.gameObject, "OnTrigger" + phase, a);
            }
            else if (phase == "Enter")
            {
                Tell(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                Tell(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
            }
        }

        static void Tell(GameObject target, string message, object other)
        {
            if (target && target.activeInHierarchy)
            {
                foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList())
                {
                    Host.Send(behaviour, message, other);
                }
            }
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 distance = a.transform.position - b.transform.position, reach = (a.size + b.size) * 0.5f;
            return Math.Abs(distance.x) < reach.x && Math.Abs(distance.y) < reach.y && Math.Abs(distance.z) < reach.z;
        }

        static List<BoxCollider> Colliders()
        {
            return Host.world.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider>()).ToList();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Host.LoadScene(sceneName, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation();
            Host.LoadScene(sceneName, operation);
            return operation;
        }
    }
}
