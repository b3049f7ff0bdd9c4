// Stand-in for the Unity player loop, host-facing (not Unity's API): the example and the tests
// register scene builders, load the first scene, run frames of 1/60 s, tap buttons, hold keys and
// ETC buttons, drag thumbs, and reset everything between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        internal const string KeptScene = "DontDestroyOnLoad";
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<AsyncOperation> pending = new List<AsyncOperation>();
        internal static string activeScene;
        internal static float realTime;
        public static bool quit;

        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static bool building;
        static readonly Dictionary<string, int> held = new Dictionary<string, int>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, Func<bool> ready)> routines = new List<(MonoBehaviour, IEnumerator, Func<bool>)>();
        static readonly List<(Object target, float time)> doomed = new List<(Object, float)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<Type, Array> byType = new Dictionary<Type, Array>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Register(string sceneName, Action build) => builders[sceneName] = build;

        // Forgets every object, key, setting and saved value.
        public static void Reset()
        {
            foreach (GameObject o in objects) o.destroyed = true;
            objects.Clear();
            Changed();
            pending.Clear();
            routines.Clear();
            doomed.Clear();
            touching.Clear();
            held.Clear();
            PlayerPrefs.values.Clear();
            activeScene = null;
            quit = false;
            Time.timeScale = 1f;
            Time.time = realTime = 0f;
            Time.frameCount = 0;
            AudioListener.volume = 1f;
            RenderSettings.fogDensity = 0f;
            Debug.unityLogger.logEnabled = true;
            AndroidJavaClass.currentActivity = new UnityPlayerActivity();
            Random.source = new System.Random(1);
        }

        // Keeps an object outside every scene, to be copied by Instantiate.
        public static GameObject Prefab(GameObject root)
        {
            SetScene(root, null);
            return root;
        }

        internal static void SetScene(GameObject go, string scene)
        {
            go.scene = scene;
            if (scene == null) objects.Remove(go);
            Changed();
            foreach (Transform child in go.transform.children) SetScene(child.gameObject, scene);
        }

        // Builds the scene with Awake held back, then wakes its active objects.
        public static void Load(string sceneName)
        {
            if (!builders.TryGetValue(sceneName, out Action build))
                throw new ArgumentException("no scene named " + sceneName);
            foreach (GameObject o in objects.Where(o => o.scene != KeptScene).ToArray()) Kill(o);
            touching.Clear();
            activeScene = sceneName;
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (GameObject o in objects.ToArray()) if (o.transform.parent == null) Wake(o);
        }

        internal static void Wake(GameObject go)
        {
            if (building || go.scene == null || !go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.awoken || !go.activeInHierarchy) continue;
                mb.awoken = true;
                Call(mb, "Awake");
            }
            foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
        }

        public static void Run(float seconds)
        {
            // Frames are a fixed 1/60 s and the count is rounded, so wait 0.01 runs one frame and
            // wait 0.005 runs none. Unity's frame times vary instead.
            for (int i = 0; i < Math.Round(seconds * 60) && !quit; i++) Frame();
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            realTime += 1f / 60f;
            Physics.Moved();
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.awoken || mb.started || !mb.enabled) continue;
                mb.started = true;
                Call(mb, "Start");
            }
            Contacts();
            foreach (MonoBehaviour mb in Behaviours()) if (mb.started && mb.enabled && mb) Call(mb, "Update");
            foreach (var r in routines.ToArray())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.ready()) { routines.Remove(r); Step(r.owner, r.routine); }
            }
            foreach (MonoBehaviour mb in Behaviours()) if (mb.started && mb.enabled && mb) Call(mb, "LateUpdate");
            foreach (var d in doomed.ToArray())
            {
                if (d.time > Time.time) continue;
                doomed.Remove(d);
                if (!d.target) continue;
                if (d.target is GameObject go) Kill(go);
                else if (d.target is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); Changed(); }
                else d.target.destroyed = true;
            }
            // Unlike Unity, where an async load spends frames in the background, this stub builds
            // the whole scene at the end of the first frame that allows activation. Any other
            // pending load is dropped.
            AsyncOperation op = pending.FirstOrDefault(p => p.allowSceneActivation);
            if (op != null)
            {
                pending.Clear();
                Load(op.sceneName);
                op.isDone = true;
                op.progress = 1f;
            }
        }

        static MonoBehaviour[] Behaviours() => Live<MonoBehaviour>().ToArray();

        static void Kill(GameObject go)
        {
            Changed();
            go.destroyed = true;
            objects.Remove(go);
            go.transform.parent?.children.Remove(go.transform);
            foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
        }

        internal static void Destroy(Object target, float t)
        {
            if (target) doomed.Add((target, Time.time + t));
        }

        // Overlapping boxes where one side has a body get Enter/Stay/Exit messages (Trigger when either is one).
        static void Contacts()
        {
            Physics.Box[] all = Physics.Boxes();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    ref Physics.Box a = ref all[i];
                    ref Physics.Box b = ref all[j];
                    if (ReferenceEquals(a.body, b.body)) continue;
                    if (a.min.x > b.max.x || b.min.x > a.max.x || a.min.y > b.max.y || b.min.y > a.max.y || a.min.z > b.max.z || b.min.z > a.max.z) continue;
                    now.Add((a.collider, b.collider));
                    // A collision reports a single contact at the centre of the two boxes'
                    // overlap, where Unity reports points found by its physics engine.
                    var at = new Vector3(Math.Max(a.min.x, b.min.x) + Math.Min(a.max.x, b.max.x), Math.Max(a.min.y, b.min.y) + Math.Min(a.max.y, b.max.y), Math.Max(a.min.z, b.min.z) + Math.Min(a.max.z, b.max.z)) * 0.5f;
                    Touch(a.collider, b.collider, touching.Contains((a.collider, b.collider)) ? "Stay" : "Enter", at);
                }
            foreach (var gone in touching.Where(p => !now.Contains(p) && p.Item1 && p.Item2)) Touch(gone.Item1, gone.Item2, "Exit", Vector3.zero);
            touching = now;
        }

        static void Touch(Collider a, Collider b, string phase, Vector3 at)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            string method = (trigger ? "OnTrigger" : "OnCollision") + phase;
            foreach (var (self, other) in new[] { (a, b), (b, a) })
            {
                object arg = trigger ? other : new Collision { collider = other, contacts = new[] { new ContactPoint { point = at } } };
                if (self) Message(self.gameObject, method, arg);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Step(owner, routine);
            return new Coroutine();
        }

        static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            try
            {
                if (!routine.MoveNext()) return;
            }
            catch (Exception e)
            {
                Failed(e);
                return;
            }
            object wait = routine.Current;
            float until = Time.time + ((wait as WaitForSeconds)?.seconds ?? 0f);
            Func<bool> ready = wait switch
            {
                WaitForSeconds _ => () => Time.time >= until - 1e-4f,
                AsyncOperation op => () => op.isDone,
                _ => () => true,
            };
            routines.Add((owner, routine, ready));
        }

        // Calls the named method on each script of the object; false when none has it.
        internal static bool Message(GameObject go, string name, object arg)
        {
            bool found = false;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) found |= Call(mb, name, arg);
            return found;
        }

        static bool Call(MonoBehaviour target, string name, object arg = null)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
                methods[(type, name)] = m;
            }
            if (m == null) return false;
            try { m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Failed(e.InnerException); }
            return true;
        }

        // As in Unity, a script's exception is logged and the frame goes on.
        internal static void Failed(Exception e) => Console.WriteLine("Exception: " + e);

        static bool Shown(Transform t) => t == null || (t.localScale.x != 0 && t.localScale.y != 0 && Shown(t.parent));

        // A UI element is on the screen when it lies within 1920 x 1080 around the origin, where the canvases sit.
        static bool Visible(Component c) => Shown(c.transform) && Math.Abs(c.transform.position.x) <= 960 && Math.Abs(c.transform.position.y) <= 540;

        internal static bool CanTap(Button b) => b && b.gameObject.activeInHierarchy && b.interactable && Visible(b);

        // The components of active objects; the lists by type are made again only after a change.
        internal static IEnumerable<T> Live<T>()
        {
            if (!byType.TryGetValue(typeof(T), out Array list))
                byType[typeof(T)] = list = objects.SelectMany(o => o.components).OfType<T>().ToArray();
            return ((T[])list).Where(c => c is Component k && k.Alive && k.gameObject.activeInHierarchy);
        }

        internal static void Changed()
        {
            byType.Clear();
            Physics.Moved();
        }

        // Each returns null when done, or why it could not be done.
        public static string Tap(string name)
        {
            Button b = Live<Button>().FirstOrDefault(x => x.name == name);
            if (b == null) return "no button " + name;
            if (!CanTap(b)) return "button " + name + " can't be tapped now";
            b.onClick.Invoke();
            return null;
        }

        internal static bool Held(string name) => held.ContainsKey(name);
        internal static bool Down(string name) => held.TryGetValue(name, out int frame) && frame == Time.frameCount;

        // A key or an ETC button; touching an ETC button under a visible mask taps the mask.
        public static string Hold(string name)
        {
            if (!Enum.IsDefined(typeof(KeyCode), name))
            {
                ETCButton button = ETCInput.GetControlButton(name);
                if (button == null) return "no key or button " + name;
                if (button.Mask != null)
                {
                    button.Mask.onClick.Invoke();
                    return null;
                }
            }
            held[name] = Time.frameCount + 1;
            return null;
        }

        public static string Release(string name) => held.Remove(name) ? null : name + " is not held";

        public static string Drag(string name, float x, float y)
        {
            GameObject go = GameObject.Find(name);
            if (go == null) return "no object " + name;
            ((RectTransform)go.transform).anchoredPosition = new Vector2(x, y);
            return null;
        }

        public static string Send(string objectName, string method, string arg)
        {
            if (GameObject.Find(objectName) == null) return "no object " + objectName;
            UnityPlayer.UnitySendMessage(objectName, method, arg);
            return null;
        }

        // The active scene, each visible Text, Slider and RawImage with a texture as "name: value", then
        // the Buttons that can be tapped and the touch buttons that can be pressed.
        public static string Show()
        {
            var s = new StringBuilder("scene: " + activeScene + "\n");
            foreach (Text t in Live<Text>().Where(Visible)) s.Append(t.name + ": " + t.text + "\n");
            foreach (Slider b in Live<Slider>().Where(Visible)) s.Append(b.name + ": " + b.value + "\n");
            foreach (RawImage r in Live<RawImage>().Where(r => r.texture != null && Visible(r))) s.Append(r.name + ": " + r.texture.name + "\n");
            s.Append("buttons: " + string.Join(", ", Live<Button>().Where(CanTap).Select(b => b.name)));
            s.Append("\ntouch: " + string.Join(", ", Live<ETCButton>().Where(b => b.Pressable).Select(b => b.name)));
            return s.ToString();
        }

        internal static GameObject Clone(GameObject original, Transform parent, Vector3? position)
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(original, map);
            root.name = original.name + "(Clone)";
            foreach (var pair in map) if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            if (parent != null)
            {
                root.transform.SetParent(parent);
                root.transform.localPosition = original.transform.localPosition;
            }
            if (position != null) root.transform.position = position.Value;
            Wake(root);
            return root;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.owner = go;
                go.components.Add(copy);
                map[c] = copy;
                Changed();
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform);
            return go;
        }

        // Field values are copied; references inside the copied tree point at the copies.
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unlike Unity's Instantiate, which copies only serialized fields, this copies
                    // every instance field not marked NonSerialized, private ones included. Lists
                    // and other references that are not Objects end up shared by the original and
                    // the copy.
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    object v = f.GetValue(from);
                    // A UnityEvent field gets a new, empty event, dropping any listeners saved
                    // with the object, which Unity's Instantiate would keep.
                    if (v is Object o && map.TryGetValue(o, out Object mapped)) v = mapped;
                    else if (v is UnityEvent) v = Activator.CreateInstance(v.GetType());
                    else if (v is Object[] array)
                    {
                        var copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (!ReferenceEquals(copy[i], null) && map.TryGetValue(copy[i], out Object m)) copy[i] = m;
                        v = copy;
                    }
                    f.SetValue(to, v);
                }
        }
    }
}
