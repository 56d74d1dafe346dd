// Stand-in for UnityEngine (CoreModule): the deep copy behind Object.Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Deep-copies an Object for Instantiate. A GameObject, or a Component's GameObject, is rebuilt
    /// depth first with fresh components, and each original-to-copy pair goes into one reference
    /// map. Component fields are copied only after that, so references inside the cloned tree point
    /// at the copies while outside Objects stay shared. The root is then named, placed and
    /// parented, and made live or an asset after parenting. Unity copies only serialized fields,
    /// but here every instance field below the engine base classes is copied, private ones
    /// included. Top-level fields holding delegates, yield instructions, enumerators or non-List
    /// System collections keep the new object's constructor values.
    /// </summary>
    internal static class Cloner
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly object Keep = new object();
        private static readonly Dictionary<Type, bool> _plainValue = new Dictionary<Type, bool>();
        private static readonly HashSet<Type> _engineBases = new HashSet<Type>
        {
            typeof(Object), typeof(GameObject), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour),
            typeof(Transform), typeof(RectTransform), typeof(ScriptableObject)
        };

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = (Object)New(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map);
                copy._destroyed = false;
                copy._name = original._name + "(Clone)";
                return copy;
            }
            GameObject root = Build(source, map);
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, pair.Value, map);
                }
            }
            root._name = source._name + "(Clone)";
            Transform t = root.transform;
            Transform st = source.transform;
            if (parent == null || worldStays)
            {
                t._localPosition = st.position;
                t._localRotation = st.rotation;
                t._localScale = parent == null ? st._localScale : st.lossyScale;
            }
            t.SetParent(parent, worldStays);
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            if (parent == null || parent.gameObject._isLive)
            {
                root.MakeLive();
            }
            else if (parent.gameObject._isAsset)
            {
                root.MakeAsset();
            }
            return (Object)map[original];
        }

        private static GameObject Build(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source._name, false);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy._activeSelf = source._activeSelf;
            Transform st = source.transform;
            if (st.GetType() != typeof(Transform))
            {
                copy.ReplaceTransform((Transform)Activator.CreateInstance(st.GetType(), true));
            }
            Transform t = copy.transform;
            t._localPosition = st._localPosition;
            t._localRotation = st._localRotation;
            t._localScale = st._localScale;
            map[source] = copy;
            map[st] = t;
            foreach (Component c in source._components)
            {
                if (c is Transform || c._destroyed)
                {
                    continue;
                }
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc._gameObject = copy;
                if (c is Behaviour b)
                {
                    ((Behaviour)cc)._enabled = b._enabled;
                }
                copy._components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in st._children)
            {
                GameObject childCopy = Build(child.gameObject, map);
                childCopy.transform._parent = t;
                t._children.Add(childCopy.transform);
            }
            return copy;
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type type = from.GetType(); type != null && !_engineBases.Contains(type); type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(Flags))
                {
                    object value = Map(f.GetValue(from), map, true);
                    if (value != Keep)
                    {
                        f.SetValue(to, value);
                    }
                }
            }
        }

        private static object Map(object value, Dictionary<object, object> map, bool mayKeep)
        {
            Type type = value?.GetType();
            if (value == null || value is string || (type.IsValueType && IsPlainValue(type)))
            {
                return value;
            }
            if (map.TryGetValue(value, out object mapped) || value is Object)
            {
                return mapped ?? value;
            }
            bool system = type.Namespace?.StartsWith("System") == true;
            if (type.IsValueType || (type.IsDefined(typeof(SerializableAttribute), false) && !system))
            {
                object copy = type.IsValueType ? value : RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                foreach (FieldInfo f in AllFields(type))
                {
                    f.SetValue(copy, Map(f.GetValue(value), map, false));
                }
                return copy;
            }
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                map[value] = copy;
                if (!IsPlainValue(type.GetElementType()))
                {
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(Map(array.GetValue(i), map, false), i);
                    }
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                map[value] = list;
                foreach (object item in (IList)value)
                {
                    list.Add(Map(item, map, false));
                }
                return list;
            }
            bool engineState = value is Delegate || value is YieldInstruction || value is IEnumerator || (value is IEnumerable && system);
            return engineState && mayKeep ? Keep : value;
        }

        private static object New(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        private static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    yield return f;
                }
            }
        }

        private static bool IsPlainValue(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || !type.IsValueType)
            {
                return type.IsValueType;
            }
            if (!_plainValue.TryGetValue(type, out bool plain))
            {
                _plainValue[type] = true;
                plain = AllFields(type).All(f => f.FieldType == type || IsPlainValue(f.FieldType));
                _plainValue[type] = plain;
            }
            return plain;
        }
    }
}
