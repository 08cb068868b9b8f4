// Stand-in for Unity's Instantiate: deep-copies a GameObject tree and points the references inside it at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        internal static Object Clone(Object original)
        {
            GameObject root = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(root, null, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            copy.name = root.name + "(Clone)";
            if (copy.activeInHierarchy) Engine.AwakeTree(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject g, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject c = new GameObject(g.name, false);
            c.active = g.active;
            map[g] = c;
            foreach (Component comp in g.components)
            {
                Component n = (Component)Activator.CreateInstance(comp.GetType(), true);
                n.gameObject = c;
                n.name = c.name;
                c.components.Add(n);
                map[comp] = n;
            }
            c.transform._parent = parent;
            if (!(parent is null)) parent.children.Add(c.transform);
            foreach (Transform child in g.transform.children) CopyTree(child.gameObject, c.transform, map);
            return c;
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            // Any field declared in Cloner's assembly is copied here, private ones without
            // SerializeField included, unlike Unity, which copies only public or SerializeField
            // fields.
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true) || f.DeclaringType.Assembly == typeof(Cloner).Assembly;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f)) continue;
                    object v = f.GetValue(from);
                    if (Copyable(f.FieldType, v)) f.SetValue(to, CopyValue(v, map));
                }
        }

        static bool Copyable(Type t, object v)
        {
            if (v == null || t.IsValueType || v is string || v is Object) return true;
            if (v is Array || v is IList) return true;
            return v.GetType().IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            Object o = v as Object;
            if (!(o is null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            Array a = v as Array;
            if (a != null)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            IList l = v as IList;
            if (l != null)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) n.Add(CopyValue(e, map));
                return n;
            }
            if (!v.GetType().IsValueType && !v.GetType().IsDefined(typeof(SerializableAttribute), false)) return v;
            object copy = v.GetType().IsValueType ? v : Activator.CreateInstance(v.GetType(), true);
            if (!v.GetType().IsValueType) CopyFields(v, copy, map);
            return copy;
        }
    }
}
