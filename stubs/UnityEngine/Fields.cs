// Stand-in for Unity's serialization of script fields: which fields a scene or prefab stores
// (public or [SerializeField], not static), copied when a prefab is instantiated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Fields
    {
        internal static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    // Any public or marked field is copied whatever its type. Unity stores only
                    // types it can serialize, so it leaves a public Dictionary as the constructor
                    // made it, while here the clone shares the source's instance.
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                    {
                        yield return f;
                    }
                }
            }
        }

        internal static void CopySerialized(Component source, Component target, Dictionary<Object, Object> map)
        {
            if (!(source is MonoBehaviour))
            {
                RemapAll(target, map);
                return;
            }
            foreach (FieldInfo f in Serialized(source.GetType()))
            {
                f.SetValue(target, Copy(f.GetValue(source), map));
            }
        }

        private static object Copy(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Copy(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Copy(item, map));
                }
                return copy;
            }
            // A null field of such a type stays null in the copy, whereas Unity's serializer fills
            // it with a new instance.
            if (value != null && IsSerializableData(value.GetType()))
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(value.GetType());
                foreach (FieldInfo f in Serialized(value.GetType()))
                {
                    f.SetValue(copy, Copy(f.GetValue(value), map));
                }
                return copy;
            }
            return value;
        }

        /// <summary>
        /// A game's own [System.Serializable] struct or class, whose fields are stored with the
        /// script's and may point into the copied tree.
        /// </summary>
        private static bool IsSerializableData(Type type)
        {
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsPrimitive && !type.IsEnum
                && type.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(type);
        }

        /// <summary>
        /// Engine components keep references to other objects of the copied tree (e.g. a camera's
        /// texture); those are pointed at the copies.
        /// </summary>
        private static void RemapAll(Component target, Dictionary<Object, Object> map)
        {
            for (Type t = target.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(target) is Object o && map.TryGetValue(o, out Object mapped))
                    {
                        f.SetValue(target, mapped);
                    }
                }
            }
        }
    }
}
