// Stand-in for the Unity engine: objects, components, messages, frames, coroutines and destruction.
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
        public string name;

        // A null or destroyed object tests false, as in the engine.
        public static implicit operator bool(Object exists) => exists != null && !exists.destroyed;

        /// <summary>
        /// Only the root's components are copied here, each shallowly, and no children, unlike
        /// Unity, which copies the whole hierarchy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)");
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            foreach (var component in original.components.Skip(1))
                copy.Add((Component)component.MemberwiseClone());
            return copy;
        }

        public static void Destroy(GameObject obj, float t = 0f) => Engine.pending.Add((obj, Time.time + t));

        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        bool activeSelf = true;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Add(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Changing activation sends no OnEnable or OnDisable here, unlike Unity, which calls them
        /// on the object's enabled scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public Component AddComponent(Type componentType) => Add((Component)Activator.CreateInstance(componentType));

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                behaviour.started = false;
                if (activeInHierarchy && behaviour.enabled)
                {
                    behaviour.Send("Awake");
                    behaviour.Send("OnEnable");
                }
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public void SendMessage(string methodName, object value = null)
        {
            var received = false;
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
                received |= behaviour.Send(methodName, value);
            if (!received)
                Engine.Error($"SendMessage {methodName} has no receiver on {name}.");
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        // This stand-in places a child by its parent's position alone; parents are not rotated or scaled here.
        public Vector3 position => parentTransform == null ? localPosition : parentTransform.position + localPosition;

        // Setting the parent keeps the world position, as the engine does.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                localPosition = value == null ? world : world - value.position;
            }
        }

        public int childCount => children.Count;

        public Vector3 forward
        {
            get
            {
                var angles = localRotation.eulerAngles * (MathF.PI / 180f);
                return new Vector3(MathF.Cos(angles.x) * MathF.Sin(angles.y), -MathF.Sin(angles.x), MathF.Cos(angles.x) * MathF.Cos(angles.y));
            }
        }
    }

    public class MonoBehaviour : Component
    {
        bool isEnabled = true;
        internal bool started;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                if (gameObject.activeInHierarchy)
                    Send(value ? "OnEnable" : "OnDisable");
            }
        }

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

        // Calls a message by name, private or public, as the engine does; false when the script has none.
        internal bool Send(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Engine.Error(e.InnerException.ToString());
            }
            return method != null;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    // The stand-in's player loop: frames of a fixed length running Start, Update, coroutines and due destruction.
    public static class Engine
    {
        public const float frameLength = 1f / 60f;
        // Game time adds up in float steps, so a wait ends on the frame that reaches it within this margin.
        const float margin = 1e-4f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(GameObject obj, float at)> pending = new List<(GameObject, float)>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();

        public static void Reset()
        {
            objects.Clear();
            pending.Clear();
            routines.Clear();
            Shader.keywords.Clear();
            Input.ReleaseAll();
            Time.time = 0f;
            Time.timeScale = 1f;
            Cursor.visible = true;
        }

        // Events (contacts, clicks) are delivered after time moves on and before the scripts run.
        public static void Frame(Action events = null)
        {
            Time.deltaTime = frameLength * Time.timeScale;
            Time.time += Time.deltaTime;
            events?.Invoke();
            var live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToArray();
            foreach (var behaviour in live.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            foreach (var behaviour in live.Where(b => b && b.enabled))
                behaviour.Send("Update");
            foreach (var routine in routines.Where(r => Time.time >= r.at - margin).ToArray())
            {
                routines.Remove(routine);
                Resume(routine.owner, routine.routine);
            }
            foreach (var due in pending.Where(p => Time.time >= p.at - margin).ToArray())
            {
                pending.Remove(due);
                Kill(due.obj);
            }
            Input.EndFrame();
        }

        // Runs a coroutine to its next yield; it waits on in game time and ends with its owner.
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner && routine.MoveNext())
                routines.Add((owner, routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0f)));
        }

        // Destroys an object with its components and children; an enabled behaviour that goes gets OnDisable.
        internal static void Kill(GameObject gameObject)
        {
            if (!gameObject)
                return;
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>())
                if (behaviour.enabled && gameObject.activeInHierarchy)
                    behaviour.Send("OnDisable");
            gameObject.components.ForEach(c => c.destroyed = true);
            gameObject.destroyed = true;
            gameObject.transform.children.ToList().ForEach(child => Kill(child.gameObject));
            gameObject.transform.parent = null;
            objects.Remove(gameObject);
        }

        internal static void Error(string message) => Console.Error.WriteLine(message);
    }
}
