// Stand-in for UnityEngine (JSONSerializeModule): JsonUtility, handed on to System.Text.Json with Unity's field rules.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions _options = new JsonSerializerOptions
        {
            IncludeFields = true,
            AllowTrailingCommas = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UseSerializedFields } },
        };

        private static readonly JsonSerializerOptions _prettyOptions = new JsonSerializerOptions(_options) { WriteIndented = true };

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, _options);
        }

        public static object FromJson(string json, Type type)
        {
            return JsonSerializer.Deserialize(json, type, _options);
        }

        public static string ToJson(object obj, bool prettyPrint = false)
        {
            return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? _prettyOptions : _options);
        }

        private static void UseSerializedFields(JsonTypeInfo info)
        {
            // Only object-kind types get the field rules, so dictionaries and top-level arrays or
            // primitives go through System.Text.Json as usual. Unity's JsonUtility skips
            // dictionary fields and needs an object at the top level.
            if (info.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }
            info.Properties.Clear();
            List<Type> chain = new List<Type>();
            for (Type t = info.Type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            HashSet<string> names = new HashSet<string>();
            foreach (Type t in chain)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    // Here the field's type is not checked for [Serializable], while Unity
                    // requires it on custom classes that are not UnityEngine.Object.
                    bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), true);
                    if (!serialized || field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), true) || !names.Add(field.Name))
                    {
                        continue;
                    }
                    JsonPropertyInfo property = info.CreateJsonPropertyInfo(field.FieldType, field.Name);
                    property.Get = field.GetValue;
                    property.Set = field.SetValue;
                    info.Properties.Add(property);
                }
            }
        }
    }
}
