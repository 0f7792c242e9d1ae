// Stand-in for the Unity player loop. The host drives it: Step runs one frame (Start, the fixed
// steps with FixedUpdate and the physics step, Update, LateUpdate, then deferred destroys and scene
// loads); Trigger, Untrigger and Collide report contacts that the stand-in does not detect itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal static List<Object> pendingDestroys = new List<Object>();
        static string pendingScene;
        static float fixedAccumulator;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Builds the named scene; SceneManager.LoadScene asks it after clearing the old one.</summary>
        public static Action<string> sceneBuilder;

        /// <summary>Drops every object and all input, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in all.ToArray()) DestroyNow(go);
            all.Clear();
            pendingDestroys.Clear();
            pendingScene = null;
            fixedAccumulator = 0;
            Time.time = 0;
            Time.frameCount = 0;
            Input.EndFrame();
            Rewired.ReInput.players.Clear();
        }

        internal static IEnumerable<Component> SceneComponents()
        {
            foreach (GameObject go in all.ToArray())
            {
                if (!go.InScene || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (!c.destroyed) yield return c;
                }
            }
        }

        public static void Step()
        {
            Time.frameCount++;
            fixedAccumulator += Time.deltaTime;
            // Unlike Unity, nothing caps how many fixed steps one frame runs; Unity limits them by
            // Time.maximumDeltaTime.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                foreach (Component c in SceneComponents())
                {
                    if (c is Rigidbody rb) rb.Integrate(Time.fixedDeltaTime);
                }
            }
            Broadcast("Update");
            Broadcast("LateUpdate");
            Time.time += Time.deltaTime;
            Input.EndFrame();
            Rewired.ReInput.players.EndFrame();
            foreach (Object o in pendingDestroys.ToArray()) DestroyNow(o);
            pendingDestroys.Clear();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                foreach (GameObject go in all.ToArray())
                {
                    if (go.transform.parent == null && !go.keepOnLoad && !go.isPrefab) DestroyNow(go);
                }
                sceneBuilder?.Invoke(scene);
            }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.deltaTime);
            for (int i = 0; i < frames; i++) Step();
        }

        static void StartPending()
        {
            foreach (Component c in SceneComponents())
            {
                if (c is Behaviour b && b.enabled && !c.started)
                {
                    c.started = true;
                    Call(c, "Start");
                }
            }
        }

        static void Broadcast(string message)
        {
            StartPending();
            foreach (Component c in SceneComponents())
            {
                if (c is Behaviour b && b.enabled && c.started && !c.destroyed && c.gameObject.activeInHierarchy) Call(c, message);
            }
        }

        internal static void Wake(GameObject go)
        {
            if (!go.InScene || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) WakeComponent(c);
            foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
        }

        internal static void WakeComponent(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            Call(c, "Awake");
        }

        internal static void RequestLoad(string scene)
        {
            pendingScene = scene;
        }

        public static object Call(Component target, string method, params object[] args)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo info))
            {
                for (Type t = type; t != null && info == null; t = t.BaseType)
                {
                    info = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
                }
                methods[(type, method)] = info;
            }
            try
            {
                return info?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>Sends a message to every component of the object, as Unity's SendMessage.</summary>
        public static void Send(GameObject go, string method, params object[] args)
        {
            if (!go.InScene || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                // A message that no component handles passes silently, unlike Unity's SendMessage
                // with its default RequireReceiver option, which logs an error.
                if (!c.destroyed) Call(c, method, args);
            }
        }

        /// <summary>A trigger contact between two objects: each gets OnTriggerEnter with the other's collider.</summary>
        public static void Trigger(GameObject a, GameObject b)
        {
            Send(a, "OnTriggerEnter", ColliderOf(b));
            Send(b, "OnTriggerEnter", ColliderOf(a));
        }

        /// <summary>A trigger contact that ended: each gets OnTriggerExit with the other's collider.</summary>
        public static void Untrigger(GameObject a, GameObject b)
        {
            Send(a, "OnTriggerExit", ColliderOf(b));
            Send(b, "OnTriggerExit", ColliderOf(a));
        }

        /// <summary>A collision between two objects: Bullet objects get BOnCollisionEnter, others OnCollisionEnter.</summary>
        public static void Collide(GameObject a, GameObject b)
        {
            BulletUnity.BCollisionObject ba = a.GetComponent<BulletUnity.BCollisionObject>(), bb = b.GetComponent<BulletUnity.BCollisionObject>();
            if (ba != null && bb != null)
            {
                Send(a, "BOnCollisionEnter", bb);
                Send(b, "BOnCollisionEnter", ba);
                return;
            }
            // The contact point is the midpoint of the two object positions, not a computed
            // surface contact as in Unity.
            Vector3 point = (a.transform.position + b.transform.position) / 2;
            Send(a, "OnCollisionEnter", new Collision(b, point));
            Send(b, "OnCollisionEnter", new Collision(a, point));
        }

        /// <summary>An object by name, active or not, in the scene.</summary>
        public static GameObject Find(string name)
        {
            // Matches inactive objects too, whereas Unity's GameObject.Find returns only active
            // ones.
            return all.Find(go => go.name == name && go.InScene);
        }

        static Collider ColliderOf(GameObject go)
        {
            // An object without a Collider is given one here, whereas Unity reports contacts only
            // for objects that already have colliders.
            return go.GetComponent<Collider>() ?? go.AddComponent<Collider>();
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components) c.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
                all.Remove(go);
            }
            else if (obj is Transform t)
            {
                DestroyNow(t.gameObject);
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        internal static GameObject Clone(GameObject source)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(source, null, map);
            foreach (Object copy in map.Values)
            {
                if (copy is Component c && !(c is Transform)) RemapFields(c, map);
            }
            Wake(clone);
            return clone;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            // Only a prefab root gets the (Clone) suffix here; Unity's Instantiate appends it to
            // the root of any object it copies.
            GameObject clone = new GameObject(parent == null && source.isPrefab ? source.name + "(Clone)" : source.name);
            clone.active = source.active;
            map[source] = clone;
            map[source.transform] = clone.transform;
            clone.transform.SetParent(parent);
            clone.transform.localPosition = parent == null ? source.transform.position : source.transform.localPosition;
            clone.transform.rotation = source.transform.rotation;
            clone.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)c.ShallowCopy();
                copy.go = clone;
                copy.awoken = false;
                copy.started = false;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children.ToArray()) CloneTree(child.gameObject, clone.transform, map);
            return clone;
        }

        static void RemapFields(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                    else if (value is IDictionary) f.SetValue(c, Activator.CreateInstance(value.GetType()));
                    else if (value is Array array) f.SetValue(c, RemapList((IList)array.Clone(), map));
                    else if (value is IList list && value.GetType().IsGenericType)
                    {
                        IList copy = (IList)Activator.CreateInstance(value.GetType());
                        // List items that are not Unity objects are shared with the original
                        // rather than copied, unlike Unity's Instantiate, which copies serialized
                        // class instances.
                        foreach (object item in list) copy.Add(item);
                        f.SetValue(c, RemapList(copy, map));
                    }
                }
            }
        }

        static IList RemapList(IList list, Dictionary<Object, Object> map)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] is Object o && map.TryGetValue(o, out Object mapped)) list[i] = mapped;
            }
            return list;
        }
    }
}
