// Stand-in for the engine (UnityEngine): JsonUtility, handed on to Newtonsoft.Json with the engine's rules: fields
// only (public or [SerializeField], not [NonSerialized], static or readonly), nested classes only if [Serializable],
// lists and arrays replaced on reading, no properties.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        sealed class EngineRules : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                var list = new List<MemberInfo>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly && Allowed(f.FieldType))
                            list.Add(f);
                return list;
            }

            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                var props = GetSerializableMembers(type).Select(m => CreateProperty(m, memberSerialization)).ToList();
                foreach (var p in props) { p.Readable = true; p.Writable = true; p.ValueProvider = new NoNulls(p.ValueProvider, p.PropertyType); }
                return props.GroupBy(p => p.PropertyName).Select(g => g.First()).ToList();
            }

            // The engine writes no nulls: a null string is "", a null list or array is empty.
            sealed class NoNulls : IValueProvider
            {
                readonly IValueProvider inner;
                readonly Type type;
                public NoNulls(IValueProvider inner, Type type) { this.inner = inner; this.type = type; }
                public void SetValue(object target, object value) => inner.SetValue(target, value);
                public object GetValue(object target)
                {
                    var v = inner.GetValue(target);
                    if (type == typeof(string)) return v ?? "";
                    if (type.IsArray)
                        return v == null ? Array.CreateInstance(type.GetElementType(), 0) : type == typeof(string[]) ? ((string[])v).Select(s => s ?? "").ToArray() : v;
                    if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                        return v == null ? Activator.CreateInstance(type) : type == typeof(List<string>) ? ((List<string>)v).Select(s => s ?? "").ToList() : v;
                    // A null field of a [Serializable] class comes back as null here, so the
                    // serializer leaves it out of the output; the engine instead writes such a
                    // field as an object holding default field values.
                    return v;
                }
            }

            static bool Allowed(Type t)
            {
                if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
                // Fields that hold engine objects are dropped entirely in this stub, whereas the
                // engine's ToJson writes them as an object carrying the referenced instance's ID.
                if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
                if (t.IsArray) return t.GetArrayRank() == 1 && Allowed(t.GetElementType()) && !t.GetElementType().IsArray;
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Allowed(t.GetGenericArguments()[0]);
                return t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System")
                    || t.IsValueType && (t.Namespace ?? "").StartsWith("UnityEngine");
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new EngineRules(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            NullValueHandling = NullValueHandling.Ignore,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var sw = new StringWriter();
            using (var w = new JsonTextWriter(sw) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = 4 })
                JsonSerializer.Create(settings).Serialize(w, obj);
            return sw.ToString();
        }

        public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default : JsonConvert.DeserializeObject<T>(json, settings);
    }
}
