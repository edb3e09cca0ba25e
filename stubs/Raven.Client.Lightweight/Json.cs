// Stand-in for RavenDB 2.5 Raven.Json.Linq (RavenJToken, RavenJObject, RavenJArray, RavenJValue) over Newtonsoft.Json,
// and the JSON settings that the stand-in client and server share.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Raven.Client.Embedded")]

namespace Raven.Imports.Newtonsoft.Json
{
    // The real client ships its own copy of Json.NET under this namespace (135 imports it); here Newtonsoft.Json 13
    // does the work.
    internal static class NamespaceHolder
    {
    }
}

namespace Raven.Json.Linq
{
    public class RavenJToken
    {
        internal RavenJToken(JToken inner)
        {
            Inner = inner ?? JValue.CreateNull();
        }

        internal JToken Inner { get; }

        public T Value<T>()
        {
            return Inner.ToObject<T>(RavenJson.Serializer);
        }

        public override string ToString()
        {
            return Inner.ToString(Formatting.None);
        }

        internal static RavenJToken Wrap(JToken token)
        {
            if (token is JObject o) return new RavenJObject(o);
            if (token is JArray a) return new RavenJArray(a);
            return new RavenJValue(token);
        }

        public static implicit operator RavenJToken(bool value) => new RavenJValue(new JValue(value));
        public static implicit operator RavenJToken(string value) => new RavenJValue(new JValue(value));
    }

    public class RavenJValue : RavenJToken
    {
        internal RavenJValue(JToken inner) : base(inner)
        {
        }
    }

    public class RavenJArray : RavenJToken
    {
        internal RavenJArray(JArray inner) : base(inner)
        {
        }

        public RavenJArray(IEnumerable<RavenJToken> items) : base(new JArray(items.Select(i => i.Inner.DeepClone())))
        {
        }
    }

    public class RavenJObject : RavenJToken
    {
        public RavenJObject() : base(new JObject())
        {
        }

        internal RavenJObject(JObject inner) : base(inner)
        {
        }

        internal JObject Object => (JObject) Inner;

        public RavenJToken this[string key]
        {
            get
            {
                var token = Object[key];
                return token == null ? null : Wrap(token);
            }
            set { Object[key] = value?.Inner; }
        }

        public void Add(string propertyName, RavenJToken token)
        {
            Object.Add(propertyName, token?.Inner);
        }

        public bool Remove(string propertyName)
        {
            return Object.Remove(propertyName);
        }

        public T JsonDeserialization<T>()
        {
            return RavenJson.ToObject<T>(Object);
        }

        public static RavenJObject FromObject(object o)
        {
            return new RavenJObject(RavenJson.FromObject(o));
        }
    }

    /// <summary>The serializer shared by client and server; private setters are written, as the real client does.</summary>
    internal static class RavenJson
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new PrivateSetterContractResolver(),
            DateParseHandling = DateParseHandling.None,
            DateTimeZoneHandling = DateTimeZoneHandling.RoundtripKind,
            NullValueHandling = NullValueHandling.Include,
            // As the real client: a member declared as a base type or interface keeps its concrete type.
            TypeNameHandling = TypeNameHandling.Auto
        };

        internal static readonly JsonSerializer Serializer = JsonSerializer.Create(Settings);

        internal static JObject FromObject(object o)
        {
            if (o is RavenJObject r) return (JObject) r.Object.DeepClone();
            return JObject.FromObject(o, Serializer);
        }

        internal static T ToObject<T>(JObject o)
        {
            return (T) ToObject(o, typeof(T));
        }

        internal static object ToObject(JObject o, Type type)
        {
            if (type == typeof(RavenJObject) || type == typeof(object)) return new RavenJObject((JObject) o.DeepClone());
            return o.ToObject(type, Serializer);
        }

        internal static JToken Parse(string json)
        {
            using (var reader = new JsonTextReader(new System.IO.StringReader(json)) { DateParseHandling = DateParseHandling.None })
                return JToken.ReadFrom(reader);
        }

        internal static string Write(object o)
        {
            return JsonConvert.SerializeObject(o is RavenJToken t ? t.Inner : o, Formatting.None, Settings);
        }

        private class PrivateSetterContractResolver : DefaultContractResolver
        {
            // A type with several constructors and no default one (132's StringParameter) is rebuilt through the one
            // whose parameters all name its members, as the real client reads it.
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var contract = base.CreateObjectContract(objectType);
                if (contract.DefaultCreator != null || contract.CreatorParameters.Count > 0 || contract.OverrideCreator != null) return contract;
                var constructor = objectType.GetConstructors().FirstOrDefault(c => c.GetParameters().All(p => contract.Properties.GetClosestMatchProperty(p.Name) != null));
                if (constructor == null) return contract;
                contract.OverrideCreator = args => constructor.Invoke(args);
                foreach (var parameter in CreateConstructorParameters(constructor, contract.Properties)) contract.CreatorParameters.Add(parameter);
                return contract;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                if (!property.Writable && member is PropertyInfo info && info.GetSetMethod(true) != null)
                    property.Writable = true;
                return property;
            }
        }
    }
}
