// Stand-in for the Unity engine: its objects, components, one scene, the messages it sends and the
// frame loop, plain and in one process. Engine is the host's side: what the player loop and the
// scene files do in the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; } = "";

        public static void Destroy(Object obj)
        {
            Engine.destroyed.Add(obj);
        }

        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be copied here, and any other Object fails the cast. Unity
            // also takes a component, clones the component's GameObject and returns the copied
            // component.
            return Engine.Clone((GameObject)original);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Live().SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool inScene = true;
        public bool activeSelf { get; internal set; } = true;
        public string tag = "Untagged";
        public Transform transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, Type transformType = null)
        {
            this.name = name;
            transform = (Transform)Engine.Create(transformType ?? typeof(Transform), this);
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            List<GameObject> tree = Engine.Tree(this).ToList();
            List<GameObject> wasActive = tree.Where(g => g.activeInHierarchy).ToList();
            activeSelf = value;
            foreach (GameObject g in tree.Where(g => g.activeInHierarchy != wasActive.Contains(g)))
            {
                foreach (Component c in g.components.ToList())
                {
                    Engine.Activate(c, value);
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            Component c = Engine.Create(typeof(T), this);
            components.Add(c);
            if (activeInHierarchy)
            {
                Engine.Activate(c, true);
            }
            return (T)c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return Engine.Tree(this).Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        public static GameObject Find(string name)
        {
            // Only an exact match on the whole name is found. Unity reads a name containing '/' as
            // a path through the hierarchy.
            return Engine.Live().FirstOrDefault(g => g.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Live().Where(g => g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        [NonSerialized] public GameObject gameObject;
        internal bool awoken;

        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so changing it sends neither OnEnable nor OnDisable. Unity sends OnEnable
        /// or OnDisable when enabled changes on an active object. Frame and Running do still read
        /// it.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((Time.time + time, this, methodName));
        }

        /// <summary>
        /// Returns nothing. Unity returns a Coroutine that another coroutine can yield on.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var c = (this, routine);
            Engine.coroutines.Add(c);
            Engine.Step(c);
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            // Only the parent's position and rotation are applied, never its scale. Unity's world
            // position also scales by the parents' scales, and setting parent in Unity keeps world
            // scale as well.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        /// <summary>Setting the parent keeps the world position and rotation, as in the engine.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
                foreach (GameObject g in Engine.Tree(gameObject))
                {
                    g.inScene = value == null || value.gameObject.inScene;
                }
            }
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin;
        public Vector2 offsetMax;
    }

    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroyed = new List<Object>();
        internal static List<(float due, MonoBehaviour target, string method)> invokes = new List<(float, MonoBehaviour, string)>();
        internal static List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        static List<(int frame, Task work, Action done)> jobs = new List<(int, Task, Action)>();
        static readonly HttpClient http = new HttpClient();
        static readonly Regex serverHosts = new Regex(@"^https://(api|app-server)\.example(:3001)?");

        /// <summary>Scenes by name, built when SceneManager.LoadScene asks for them.</summary>
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        /// <summary>Assets by path, as Resources.Load finds them.</summary>
        public static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        public static bool quit;
        public static int frameCount;

        /// <summary>Empties the scene and every queue, as a fresh start of the player.</summary>
        public static void Reset()
        {
            objects.Clear();
            destroyed.Clear();
            invokes.Clear();
            coroutines.Clear();
            jobs.Clear();
            scenes.Clear();
            resources.Clear();
            quit = false;
            frameCount = 0;
            Time.time = 0;
            Random.generator = new System.Random(1);
            Input.held.Clear();
            Input.pressed.Clear();
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            LargeFileDownloader.FileDownloader.onComplete = null;
            LargeFileDownloader.FileDownloader.onProgress = null;
        }

        /// <summary>A GameObject kept outside the scene, as a prefab: no messages, no Find sees it.</summary>
        public static GameObject Prefab(string name, Type transformType = null)
        {
            GameObject prefab = new GameObject(name, transformType);
            prefab.inScene = false;
            return prefab;
        }

        public static void Frame()
        {
            frameCount++;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> behaviours = Live().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started && Running(b)))
            {
                b.started = true;
                Send(b, "Start");
            }
            // Each started behaviour gets Update and then exactly one FixedUpdate per frame. Unity
            // runs FixedUpdate before Update, and a frame may have zero or several fixed steps.
            foreach (string message in new[] { "Update", "FixedUpdate" })
            {
                foreach (MonoBehaviour b in behaviours.Where(b => b.started && Running(b)))
                {
                    Send(b, message);
                }
            }
            foreach (var call in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(call);
                Send(call.target, call.method);
            }
            foreach (var c in coroutines.ToList())
            {
                if (!(c.routine.Current is WWW www) || www.isDone)
                {
                    Step(c);
                }
            }
            // Work from other threads is handed back one frame after it starts, so runs repeat.
            var due = jobs.Where(j => j.frame < frameCount).ToList();
            Task.WaitAll(due.Select(j => j.work).ToArray(), 30000);
            foreach (var job in due)
            {
                jobs.Remove(job);
                Try(job.done);
            }
            foreach (Object o in destroyed.Distinct().ToList())
            {
                if (o is GameObject g)
                {
                    g.transform.parentTransform?.children.Remove(g.transform);
                    foreach (GameObject t in Tree(g).ToList())
                    {
                        t.components.ToList().ForEach(Destroyed);
                        t.inScene = false;
                        objects.Remove(t);
                    }
                }
                else if (o is Component c)
                {
                    Destroyed(c);
                    c.gameObject.components.Remove(c);
                }
            }
            destroyed.Clear();
            coroutines.RemoveAll(c => !c.owner.gameObject.inScene);
        }

        /// <summary>As the engine does, OnDestroy goes only to components that have been awake.</summary>
        static void Destroyed(Component c)
        {
            if (c.awoken)
            {
                Send(c, "OnDestroy");
            }
        }

        /// <summary>Runs frames until no request or download has been pending for two frames (bounded).</summary>
        public static void RunUntilIdle()
        {
            for (int idle = 0, n = 0; idle < 2 && n < 5000 && !quit; n++)
            {
                Frame();
                idle = jobs.Count == 0 ? idle + 1 : 0;
            }
        }

        /// <summary>Every object in the scene, active or not: each root in the order made, then its children.</summary>
        public static List<GameObject> SceneObjects()
        {
            return objects.Where(g => g.inScene && g.transform.parent == null).SelectMany(Tree).ToList();
        }

        internal static IEnumerable<GameObject> Live()
        {
            return objects.Where(g => g.inScene && g.activeInHierarchy).ToList();
        }

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToList())
            {
                foreach (GameObject g in Tree(child.gameObject))
                {
                    yield return g;
                }
            }
        }

        static bool Running(MonoBehaviour b)
        {
            return b.enabled && b.gameObject.inScene && b.gameObject.activeInHierarchy && b.gameObject.components.Contains(b);
        }

        internal static Component Create(Type type, GameObject owner)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = owner;
            // As the engine's serializer does, every UnityEvent field starts out as an empty event.
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.FieldType == typeof(Events.UnityEvent) && f.GetValue(c) == null)
                {
                    f.SetValue(c, new Events.UnityEvent());
                }
            }
            return c;
        }

        internal static void Activate(Component c, bool on)
        {
            if (!c.gameObject.inScene)
            {
                return;
            }
            if (on && !c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (!(c is Behaviour b) || b.enabled)
            {
                Send(c, on ? "OnEnable" : "OnDisable");
            }
        }

        internal static void Send(Component c, string message)
        {
            MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (m != null)
            {
                // Any return value is dropped, so an IEnumerator Start or other message is never
                // run as a coroutine. Unity starts a coroutine for an IEnumerator Start.
                Try(() => m.Invoke(c, null));
            }
        }

        internal static void Step((MonoBehaviour owner, IEnumerator routine) c)
        {
            bool more = false;
            Try(() => more = c.routine.MoveNext());
            if (!more)
            {
                coroutines.Remove(c);
            }
        }

        /// <summary>A message or callback that throws is logged, and the frame goes on.</summary>
        static void Try(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException t ? t.InnerException : e;
                Console.WriteLine(inner.GetType().Name + ": " + inner.Message);
            }
        }

        /// <summary>Copies a GameObject with its children and components. References inside the original point at their copies.</summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(original, null, map);
            foreach (var pair in map.Where(p => p.Key is Component).ToList())
            {
                // Only public fields without NonSerialized are copied. Unity also copies private
                // fields marked SerializeField, so such fields keep their default values in these
                // clones.
                foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (!f.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), map));
                    }
                }
            }
            copy.name = original.name + "(Clone)";
            foreach (GameObject g in Tree(copy).Where(g => g.activeInHierarchy).ToList())
            {
                foreach (Component c in g.components.ToList())
                {
                    Activate(c, true);
                }
            }
            return copy;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(original.name, original.transform.GetType());
            copy.tag = original.tag;
            copy.activeSelf = original.activeSelf;
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.parentTransform = parent;
            parent?.children.Add(copy.transform);
            foreach (Component c in original.components.Skip(1))
            {
                Component n = Create(c.GetType(), copy);
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in original.transform.children)
            {
                CloneTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value != null && map.TryGetValue(value, out object copy))
            {
                return copy;
            }
            if (value is IList list && !(value is Array))
            {
                IList newList = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    newList.Add(CopyValue(item, map));
                }
                return newList;
            }
            if (value is Array array)
            {
                Array newArray = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++)
                {
                    newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return newArray;
            }
            return value;
        }

        /// <summary>Work on another thread; done runs on the main thread in a later frame.</summary>
        internal static void Background(Func<Task> work, Action done)
        {
            jobs.Add((frameCount, Task.Run(work), done));
        }

        /// <summary>The setting GAME_SERVER_URL points every server host the scripts name at the server stand-in.</summary>
        internal static Task<HttpResponseMessage> Fetch(HttpRequestMessage request)
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (server != null)
            {
                request.RequestUri = new Uri(serverHosts.Replace(request.RequestUri.OriginalString, server.TrimEnd('/')));
            }
            return http.SendAsync(request);
        }
    }
}
