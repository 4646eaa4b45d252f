// Stand-in of the Unity engine: the player loop that Unity runs and the player program drives here.
// It sends the scripts' messages, runs coroutines, clones objects, destroys them at the end of the frame,
// loads scenes through the builders that the player registers, and records what the game plays, opens and sends.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Advertisements;
using UnityEngine.Events;
using UnityEngine.Purchasing;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public int frame;
            public double wake;
            public bool endOfFrame;
            public bool done;
        }

        /// <summary>the root objects, in the order they were made</summary>
        public static readonly List<GameObject> roots = new List<GameObject>();

        /// <summary>the scene builders, by scene name: each fills a scene that SceneManager.LoadScene asks for</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        /// <summary>what the game did outside the screen: sounds, opened URLs, Android intents, quitting</summary>
        public static readonly List<string> events = new List<string>();

        public static string sceneName;

        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

        internal static readonly List<Object> destroyQueue = new List<Object>();

        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        internal static Vector3 mousePosition;

        internal static bool mouseHeld;

        internal static double time;

        internal static int frame;

        internal static string pendingScene;

        static readonly List<Routine> routines = new List<Routine>();

        static readonly List<(int frame, Action action)> later = new List<(int, Action)>();

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        static bool loading;

        static bool mousePressed;

        /// <summary>moves the pointer to a screen point (pixels from the bottom left) and holds or lifts the button</summary>
        public static void SetMouse(float x, float y, bool held)
        {
            mousePosition = new Vector3(x, y, 0f);
            mousePressed |= held && !mouseHeld;
            mouseHeld = held;
        }

        /// <summary>Input.GetKeyDown answers true for the key during the next frame</summary>
        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        /// <summary>one frame: Start, OnMouseDown, Update, coroutines, destruction, then a scene load asked for</summary>
        public static void Step()
        {
            frame++;
            // Each frame advances the clock by exactly 1/60 second in this stub; in Unity, frame
            // time follows real time.
            time += 1.0 / 60.0;
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour && !behaviour.started && behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            if (mousePressed)
            {
                MouseDown();
            }
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour && behaviour.started && behaviour.isActiveAndEnabled)
                {
                    Send(behaviour, "Update");
                }
            }
            // After Update this stub runs only delayed calls and coroutines. It sends no
            // LateUpdate or FixedUpdate, which Unity calls as part of its frames.
            foreach ((int frame, Action action) call in later.ToArray())
            {
                if (call.frame < frame)
                {
                    later.Remove(call);
                    Try(call.action);
                }
            }
            Resume(false);
            Resume(true);
            foreach (Object obj in destroyQueue.ToArray())
            {
                Kill(obj);
            }
            destroyQueue.Clear();
            behaviours.RemoveAll(behaviour => behaviour.destroyed);
            if (pendingScene != null)
            {
                LoadScene();
            }
            mousePressed = false;
            keysDown.Clear();
        }

        /// <summary>clears the world, the saved settings and the services, as a fresh start of the game</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray())
            {
                Kill(root);
            }
            behaviours.Clear();
            routines.Clear();
            destroyQueue.Clear();
            later.Clear();
            events.Clear();
            keysDown.Clear();
            pendingScene = sceneName = null;
            time = 0;
            frame = 0;
            mouseHeld = mousePressed = false;
            PlayerPrefs.DeleteAll();
            AudioListener.volume = 1f;
            Advertisement.isInitialized = Advertisement.isShowing = false;
            UnityPurchasing.approvePurchases = false;
        }

        /// <summary>where a point of the world shows on the screen, in pixels from the bottom left</summary>
        public static Vector2 ToScreen(Vector3 world)
        {
            float unit = Camera.main.orthographicSize * 2f / Screen.height;
            return new Vector2(world.x / unit + Screen.width / 2f, world.y / unit + Screen.height / 2f);
        }

        /// <summary>calls an action on a later frame, never inside the call that asks for it</summary>
        internal static void Later(Action action)
        {
            later.Add((frame, action));
        }

        internal static void Record(string what)
        {
            events.Add(what);
        }

        internal static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        internal static IEnumerable<GameObject> Active()
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject root in roots)
            {
                Collect(root, found);
            }
            return found;
        }

        static void Collect(GameObject gameObject, List<GameObject> found)
        {
            if (gameObject.activeSelf)
            {
                found.Add(gameObject);
                foreach (Transform child in gameObject.transform.children)
                {
                    Collect(child.gameObject, found);
                }
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator steps)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Routine routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Advance(routine);
            return new Coroutine();
        }

        static void Advance(Routine routine)
        {
            try
            {
                if (!routine.steps.MoveNext())
                {
                    routine.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Log(e);
                routine.done = true;
                return;
            }
            object wait = routine.steps.Current;
            routine.frame = frame;
            routine.endOfFrame = wait is WaitForEndOfFrame;
            routine.wake = wait is WaitForSeconds seconds ? time + seconds.seconds : 0;
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.done || routine.endOfFrame != endOfFrame)
                {
                    continue;
                }
                if (!routine.owner || !routine.owner.gameObject.activeInHierarchy)
                {
                    routine.done = true;
                }
                else if (endOfFrame || (routine.frame < frame && time + 1e-6 >= routine.wake))
                {
                    Advance(routine);
                }
            }
            routines.RemoveAll(routine => routine.done);
        }

        static void Send(MonoBehaviour target, string message)
        {
            Type type = target.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type declaring = type; method == null && declaring != typeof(MonoBehaviour); declaring = declaring.BaseType)
                {
                    method = declaring.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                }
                messages[(type, message)] = method;
            }
            if (method != null)
            {
                Try(() => method.Invoke(target, null));
            }
        }

        static void Try(Action action)
        {
            try
            {
                action();
            }
            catch (TargetInvocationException e)
            {
                Log(e.InnerException);
            }
            catch (Exception e)
            {
                Log(e);
            }
        }

        /// <summary>OnEnable for each behaviour of the object and its children that has just become active</summary>
        internal static void Enable(GameObject gameObject)
        {
            if (loading || !gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in gameObject.components.ToArray())
            {
                if (component is MonoBehaviour behaviour && behaviour.enabled && !behaviour.onEnableCalled && !behaviour.destroyed)
                {
                    behaviour.onEnableCalled = true;
                    Send(behaviour, "OnEnable");
                }
            }
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                Enable(child.gameObject);
            }
        }

        /// <summary>the object and its children stop: their coroutines end, OnEnable comes again on activation</summary>
        internal static void Disable(GameObject gameObject)
        {
            ForgetEnable(gameObject);
            foreach (Routine routine in routines)
            {
                routine.done |= !routine.owner.gameObject.activeInHierarchy;
            }
        }

        static void ForgetEnable(GameObject gameObject)
        {
            foreach (Component component in gameObject.components)
            {
                if (component is MonoBehaviour behaviour)
                {
                    behaviour.onEnableCalled = false;
                }
            }
            foreach (Transform child in gameObject.transform.children)
            {
                ForgetEnable(child.gameObject);
            }
        }

        static void Kill(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject gameObject)
            {
                if (gameObject.transform.parent is null)
                {
                    roots.Remove(gameObject);
                }
                else
                {
                    gameObject.transform.parent.children.Remove(gameObject.transform);
                }
                MarkDestroyed(gameObject);
            }
            else if (obj is Component component && !(component is Transform))
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
        }

        static void MarkDestroyed(GameObject gameObject)
        {
            gameObject.destroyed = true;
            foreach (Component component in gameObject.components)
            {
                component.destroyed = true;
            }
            foreach (Transform child in gameObject.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        static void LoadScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject root in roots.ToArray())
            {
                if (!root.persistent)
                {
                    Kill(root);
                }
            }
            sceneName = name;
            loading = true;
            try
            {
                scenes[name]();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject root in roots.ToArray())
            {
                Enable(root);
            }
        }

        static void MouseDown()
        {
            Camera camera = Camera.main;
            if (!camera)
            {
                return;
            }
            float unit = camera.orthographicSize * 2f / Screen.height;
            Vector3 point = (mousePosition - new Vector3(Screen.width / 2f, Screen.height / 2f)) * unit;
            GameObject touched = null;
            float front = float.MaxValue;
            foreach (GameObject gameObject in Active())
            {
                BoxCollider2D box = gameObject.GetComponent<BoxCollider2D>();
                if (box && box.enabled)
                {
                    Vector3 center = gameObject.transform.position;
                    Vector3 scale = gameObject.transform.lossyScale;
                    // The hit test ignores rotation, which Unity's BoxCollider2D follows.
                    if (Math.Abs(point.x - center.x) <= box.size.x * scale.x / 2f && Math.Abs(point.y - center.y) <= box.size.y * scale.y / 2f && center.z < front)
                    {
                        touched = gameObject;
                        front = center.z;
                    }
                }
            }
            if (touched)
            {
                foreach (MonoBehaviour behaviour in touched.GetComponents<MonoBehaviour>())
                {
                    Send(behaviour, "OnMouseDown");
                }
            }
        }

        /// <summary>Instantiate: the whole hierarchy, new components with their public fields copied,
        /// references inside the original pointed at the copies</summary>
        internal static T Clone<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            bool wasLoading = loading;
            loading = true;
            GameObject copy = CloneTree(source, copies, pairs);
            copy.name = source.name + "(Clone)";
            foreach ((Component from, Component to) in pairs)
            {
                // Only public fields are copied here, whereas Unity's Instantiate also copies
                // private fields marked SerializeField.
                foreach (FieldInfo field in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    field.SetValue(to, Remap(field.GetValue(from), copies));
                }
            }
            if (position.HasValue)
            {
                copy.transform.localPosition = position.Value;
            }
            if (!(parent is null))
            {
                copy.transform.SetParent(parent);
            }
            loading = wasLoading;
            Enable(copy);
            return (T)copies[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> copies, List<(Component, Component)> pairs)
        {
            GameObject copy = new GameObject(source.name);
            copy.activeSelf = source.activeSelf;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localRotation = source.transform.localRotation;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component component in source.components)
            {
                if (!(component is Transform))
                {
                    Component made = (Component)Activator.CreateInstance(component.GetType());
                    copy.Attach(made);
                    copies[component] = made;
                    pairs.Add((component, made));
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, copies, pairs).transform.SetParent(copy.transform);
            }
            return copy;
        }

        static object Remap(object value, Dictionary<object, object> copies)
        {
            if (value is Object obj)
            {
                return copies.TryGetValue(obj, out object copy) ? copy : obj;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                if (array.Rank == 1)
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        copy.SetValue(Remap(array.GetValue(i), copies), i);
                    }
                }
                return copy;
            }
            // Listeners added with AddListener are carried over to the copy and repointed at
            // cloned components. Unity's Instantiate keeps only persistent listeners set in the
            // editor, so runtime listeners are lost there.
            if (value is UnityEvent unityEvent)
            {
                UnityEvent copy = new UnityEvent();
                foreach (UnityAction call in unityEvent.calls)
                {
                    object target = Remap(call.Target, copies);
                    copy.AddListener(target == call.Target ? call : (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, call.Method));
                }
                return copy;
            }
            return value;
        }
    }
}
