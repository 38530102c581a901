// Stand-in for UnityEngine.JsonUtility: handed on to Newtonsoft.Json with Unity's field rules (public fields
// and [SerializeField] private ones; no properties), lists replaced rather than appended to.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private class UnityFieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return Serialization.Fields(objectType).Cast<MemberInfo>().ToList();
            }

            protected override JsonContract CreateContract(Type objectType)
            {
                // A dictionary type still gets Newtonsoft's dictionary contract and is written and
                // read, which Unity's JsonUtility does not support.
                var contract = base.CreateContract(objectType);
                if (typeof(Object).IsAssignableFrom(objectType)) contract.Converter = AssetReference;
                return contract;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var contract = base.CreateObjectContract(objectType);
                if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(objectType))
                {
                    contract.OnSerializingCallbacks.Add((o, c) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
                    contract.OnDeserializedCallbacks.Add((o, c) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
                }
                return contract;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                return p;
            }
        }

        /// <summary>A reference to an asset is written as its name. Read back, the name is loaded from
        /// Resources, or stands for a blank asset of that name, as missing art is a blank placeholder.</summary>
        private class AssetReferenceConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) { return typeof(Object).IsAssignableFrom(objectType); }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType != JsonToken.String) { reader.Skip(); return null; }
                var name = (string)reader.Value;
                var asset = Resources.Load(name, objectType);
                if (asset != null) return asset;
                var blank = (Object)Activator.CreateInstance(objectType, true);
                blank.name = name;
                return blank;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                // Unity writes an object reference as its instance ID, whereas this stub writes
                // only the name.
                var o = value as Object;
                if (o) writer.WriteValue(o.name); else writer.WriteNull();
            }
        }

        private static readonly AssetReferenceConverter AssetReference = new AssetReferenceConverter();

        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            // Newtonsoft also writes a top-level array, list or primitive here, unlike Unity's
            // JsonUtility, which supports only a class or struct at the top level.
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, Settings);
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(ScriptableObject).IsAssignableFrom(type) || typeof(MonoBehaviour).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            return JsonConvert.DeserializeObject(json, type, Settings);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            JsonConvert.PopulateObject(json, objectToOverwrite, Settings);
        }
    }
}
