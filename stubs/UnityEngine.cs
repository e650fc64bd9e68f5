/*
 * Stands in for the Unity engine, which can't run here: its objects, components, messages,
 * coroutines and scene loading, with only the members that the game's scripts and the classes
 * beside them call. Host is the stand-in's door for the program that takes the engine's part: the
 * scenes it builds, the frames it runs and what the devices print.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object obj)
        {
            return (object)obj != null && !obj.destroyed;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Unlike Unity, the rotation is ignored, Awake waits for the next frame, and copied
            // fields that point into the original's hierarchy are not redirected to the clone.
            GameObject clone = original.Clone(null);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            return clone;
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            return Host.world.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
        }

        public static void DontDestroyOnLoad(GameObject target)
        {
            target.kept = true;
        }

        public static void DestroyImmediate(GameObject target)
        {
            foreach (Transform child in target.transform)
            {
                DestroyImmediate(child.gameObject);
            }
            target.transform.parent = null;
            target.destroyed = true;
            target.components.ForEach(c => c.destroyed = true);
            Host.world.Remove(target);
            // Unity sends OnDestroy only to objects that were once active, and it sends OnDisable
            // first; here every behaviour gets OnDestroy, even one never awoken, and none gets
            // OnDisable.
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>())
            {
                Host.Send(behaviour, "OnDestroy");
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.world.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool active => activeSelf;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool Kept => kept || (transform.parent != null && transform.parent.gameObject.Kept);

        /// <summary>
        /// Unlike Unity, activating sends no OnEnable and no immediate Awake; Awake and Start wait
        /// for the next frame, and deactivating sends no OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => c.GetType().Name == type);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            // As the inspector leaves them: a public list is empty, not null.
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.FieldType.IsGenericType && field.GetValue(component) == null)
                {
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
                }
            }
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name)
        {
            // Unlike Unity, a name with slashes is not read as a path.
            return Host.world.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject clone = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            clone.transform.parent = parent;
            clone.transform.localPosition = transform.localPosition;
            foreach (Component component in components.Skip(1))
            {
                clone.components.Add(component.CopyTo(clone));
            }
            foreach (Transform child in transform)
            {
                child.gameObject.Clone(clone.transform);
            }
            return clone;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component CopyTo(GameObject target)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = target;
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Host.StartCoroutine(this, routine);
        }

        /// <summary>
        /// Unity's StopAllCoroutines leaves Invoke timers running; here Invoke is a coroutine, so
        /// this cancels them too.
        /// </summary>
        public void StopAllCoroutines()
        {
            Host.StopCoroutines(this);
        }

        public void Invoke(string methodName, float time)
        {
            StartCoroutine(InvokeLater(methodName, time));
        }

        IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Host.Send(this, methodName);
        }
    }

    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            // Unlike Unity, parent rotation and scale are ignored: the world position is the sum
            // of the local positions up the chain.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform Find(string name)
        {
            return children.FirstOrDefault(c => c.name == name);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }

        public void Translate(Vector3 translation)
        {
            localPosition += translation;
        }
    }

    public static class Host
    {
        class Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float secondsLeft;
            public int frame;
        }

        internal static readonly List<GameObject> world = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static string sceneToLoad;
        static AsyncOperation loading;
        static int frameCount;

        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<string> log = new List<string>();
        public static bool quit;

        public static IEnumerable<GameObject> objects => world.ToList();

        /// <summary>
        /// A new run: every object goes, time runs at its normal speed and the saved PlayerPrefs
        /// are read back.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject g in world.ToList().Where(g => !g.destroyed))
            {
                Object.DestroyImmediate(g);
            }
            coroutines.Clear();
            Physics.touching.Clear();
            log.Clear();
            sceneToLoad = null;
            quit = false;
            Time.timeScale = 1;
            PlayerPrefs.Load();
        }

        public static void Print(string line)
        {
            log.Add(line);
            Console.WriteLine(line);
        }

        /// <summary>
        /// Awake and Start for what is new or newly active, Update, physics, then coroutines and
        /// Invoke timers; the input is spent and a scene asked for is loaded.
        /// </summary>
        public static void Frame(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.awoken && Alive(b)))
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started && Alive(b)))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b.started && Alive(b)))
            {
                Send(b, "Update");
            }
            // Unity runs physics and its trigger and collision messages before Update; here they
            // come after it, in the same frame.
            Physics.Step();
            foreach (Coroutine c in coroutines.ToList().Where(c => c.frame != frameCount))
            {
                if (!Alive(c.owner))
                {
                    coroutines.Remove(c);
                }
                else if (c.body.Current is AsyncOperation operation ? operation.isDone : (c.secondsLeft -= Time.deltaTime) <= 0)
                {
                    Resume(c);
                }
            }
            Input.buttonDown = -1;
            Input.keyDown = KeyCode.None;
            if (sceneToLoad != null)
            {
                LoadNow();
            }
        }

        internal static void LoadScene(string scene, AsyncOperation operation)
        {
            sceneToLoad = scene;
            loading = operation;
        }

        static void LoadNow()
        {
            string scene = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject g in world.ToList().Where(g => !g.destroyed && !g.Kept))
            {
                Object.DestroyImmediate(g);
            }
            Print("scene " + scene);
            scenes[scene]();
            if (loading != null)
            {
                loading.isDone = true;
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Coroutine c = new Coroutine { owner = owner, body = body };
            coroutines.Add(c);
            Resume(c);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            coroutines.RemoveAll(c => c.owner == owner);
        }

        static void Resume(Coroutine c)
        {
            c.frame = frameCount;
            bool more = false;
            Guard(c.owner, "coroutine", () => more = c.body.MoveNext());
            if (more)
            {
                c.secondsLeft = (c.body.Current as WaitForSeconds)?.seconds ?? 0;
            }
            else
            {
                coroutines.Remove(c);
            }
        }

        /// <summary>
        /// Calls the behaviour's method of that name, private ones too, if it has one; a method
        /// that returns IEnumerator runs as a coroutine.
        /// </summary>
        internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (method != null)
            {
                Guard(behaviour, message, () =>
                {
                    if (method.Invoke(behaviour, args) is IEnumerator routine)
                    {
                        behaviour.StartCoroutine(routine);
                    }
                });
            }
        }

        /// <summary>
        /// As in the engine, a script's exception is logged and the frame goes on.
        /// </summary>
        static void Guard(Component component, string where, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Print("exception in " + component.GetType().Name + "." + where + ": " + e.GetBaseException().Message);
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return world.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        static bool Alive(Component component)
        {
            return component && component.gameObject.activeInHierarchy;
        }
    }
}
