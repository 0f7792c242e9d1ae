// Stand-in for UnityEngine.Object: the base of every engine object, with Unity's null test for
// destroyed objects, deferred Destroy, DontDestroyOnLoad and Instantiate by cloning.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;
        internal bool pendingDestroy;

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name;
        }

        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            obj.pendingDestroy = true;
            Engine.pendingDestroys.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : class
        {
            foreach (Component c in Engine.SceneComponents())
            {
                if (c is T t) return t;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : class
        {
            List<T> found = new List<T>();
            foreach (Component c in Engine.SceneComponents())
            {
                if (c is T t) found.Add(t);
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject clone = Engine.Clone(source);
            if (original is GameObject) return clone as T;
            return clone.GetComponent(original.GetType()) as T;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T result = Instantiate(original);
            Transform t = (result as GameObject ?? (result as Component).gameObject).transform;
            t.position = position;
            t.rotation = rotation;
            return result;
        }

        internal Object ShallowCopy()
        {
            return (Object)MemberwiseClone();
        }
    }
}
