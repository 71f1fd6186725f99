// Stands in for the Unity engine's Instantiate: clones a game object hierarchy with its components,
// copying the fields Unity would serialise and pointing references inside the hierarchy at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Transform TransformOf(Object o)
        {
            GameObject go = o as GameObject;
            if (go != null)
            {
                return go.transform;
            }
            Component c = o as Component;
            return c == null ? null : c.transform;
        }

        internal static Object Clone(Object original, Transform parent)
        {
            if (!Object.IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if (go == null && comp == null)
            {
                Object copy = original.ShallowCopy();
                copy._destroyed = false;
                copy._destroyPending = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = go ?? comp.gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> created = new List<Component>();
            GameObject clone = CloneNode(source, map, created);
            clone.name = source.name + "(Clone)";
            if (parent != null)
            {
                clone.transform.SetParentRaw(parent);
            }
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                Component from = pair.Key as Component;
                if (from != null && !(from is Transform))
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            foreach (Component c in created)
            {
                if (!c._destroyed && c._gameObject.activeInHierarchy)
                {
                    EngineLoop.Awaken(c);
                }
            }
            return map[original];
        }

        private static GameObject CloneNode(GameObject source, Dictionary<Object, Object> map, List<Component> created)
        {
            GameObject clone = new GameObject(source.name, true);
            clone.layer = source.layer;
            clone.tag = source.tag;
            clone._activeSelf = source._activeSelf;
            map[source] = clone;
            Transform st = source.transform;
            Transform ct = clone.transform;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            map[st] = ct;
            foreach (Component c in source._components)
            {
                if (c is Transform || c._destroyed)
                {
                    continue;
                }
                Component copy = clone.AddComponentRaw(c.GetType());
                map[c] = copy;
                created.Add(copy);
            }
            foreach (Transform child in st._children)
            {
                GameObject childClone = CloneNode(child.gameObject, map, created);
                childClone.transform.SetParentRaw(ct);
            }
            return clone;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            Behaviour fb = from as Behaviour;
            if (fb != null)
            {
                ((Behaviour)to)._enabled = fb._enabled;
            }
            Animation fa = from as Animation;
            if (fa != null)
            {
                ((Animation)to).CopyStatesFrom(fa);
            }
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Namespace == "UnityEngine";
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly)
                    {
                        continue;
                    }
#pragma warning disable SYSLIB0050
                    bool serialised = (f.IsPublic && (f.Attributes & FieldAttributes.NotSerialized) == 0) || f.IsDefined(typeof(SerializeField), true);
#pragma warning restore SYSLIB0050
                    if (!engineType && (!serialised || typeof(Delegate).IsAssignableFrom(f.FieldType)))
                    {
                        continue;
                    }
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Array array = value as Array;
            if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            // Any other value comes back as is and is set on the clone by reference, so a public
            // int[], List<int>, Dictionary or serialisable class instance ends up shared with the
            // original, whereas Unity's Instantiate gives the clone its own copy of serialisable
            // data and leaves fields of types it cannot serialise, such as Dictionary, at what the
            // constructor set.
            return value;
        }
    }
}
