// Stand-in for the NServiceBus 1.9/2.0 unicast bus, its message mapper (CreateInstance of a message interface)
// and its XML serializer. Publish writes the message to the queue of every subscriber of its type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Xml;
using System.Xml.Linq;
using NServiceBus.Unicast.Subscriptions.Msmq;
using NServiceBus.Unicast.Transport.Msmq;

namespace NServiceBus.Unicast
{
    internal class UnicastBus : IStartableBus
    {
        private readonly MsmqTransport transport;
        private readonly MsmqSubscriptionStorage subscriptionStorage;

        public UnicastBus(MsmqTransport transport, MsmqSubscriptionStorage subscriptionStorage)
        {
            this.transport = transport;
            this.subscriptionStorage = subscriptionStorage;
        }

        public IBus Start()
        {
            transport.Start();
            subscriptionStorage.Init();
            return this;
        }

        public void Publish<T>(params T[] messages) where T : IMessage
        {
            foreach (T message in messages)
            {
                Type type = message.GetType();
                IEnumerable<string> types = new[] { type }.Concat(type.GetInterfaces()).Select(t => t.FullName);
                IList<string> subscribers = subscriptionStorage.GetSubscribersForMessage(types);
                if (subscribers.Count == 0)
                    continue;
                string body = XmlMessageSerializer.Serialize(message);
                foreach (string subscriber in subscribers)
                    MsmqTransport.Send(subscriber, body);
            }
        }

        public T CreateInstance<T>() where T : IMessage
        {
            return (T)Activator.CreateInstance(MessageMapper.GetImplementation(typeof(T)));
        }
    }

    /// <summary>Generates, once per interface, a class with a plain property for each property of the interface.</summary>
    internal static class MessageMapper
    {
        private static readonly Dictionary<Type, Type> implementations = new Dictionary<Type, Type>();
        private static readonly Dictionary<Type, Type> contracts = new Dictionary<Type, Type>();
        private static ModuleBuilder module;

        public static Type GetImplementation(Type contract)
        {
            if (!contract.IsInterface)
                return contract;
            lock (implementations)
            {
                Type type;
                if (!implementations.TryGetValue(contract, out type))
                {
                    type = Generate(contract);
                    implementations.Add(contract, type);
                    contracts.Add(type, contract);
                }
                return type;
            }
        }

        /// <summary>The interface a generated class stands for, or the type itself.</summary>
        public static Type GetContract(Type type)
        {
            lock (implementations)
            {
                Type contract;
                return contracts.TryGetValue(type, out contract) ? contract : type;
            }
        }

        private static Type Generate(Type contract)
        {
            if (module == null)
            {
                AssemblyBuilder assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("NServiceBus.Messages.Generated"), AssemblyBuilderAccess.Run);
                module = assembly.DefineDynamicModule("NServiceBus.Messages.Generated");
            }
            TypeBuilder builder = module.DefineType(contract.FullName + "__impl", TypeAttributes.Public | TypeAttributes.Class, typeof(object), new[] { contract });
            builder.DefineDefaultConstructor(MethodAttributes.Public);
            const MethodAttributes accessor = MethodAttributes.Public | MethodAttributes.Virtual | MethodAttributes.Final | MethodAttributes.NewSlot | MethodAttributes.HideBySig | MethodAttributes.SpecialName;
            Dictionary<string, FieldBuilder> fields = new Dictionary<string, FieldBuilder>();
            foreach (Type face in new[] { contract }.Concat(contract.GetInterfaces()))
            {
                foreach (PropertyInfo property in face.GetProperties())
                {
                    string key = property.Name + ":" + property.PropertyType.FullName;
                    FieldBuilder field;
                    PropertyBuilder propertyBuilder = null;
                    if (!fields.TryGetValue(key, out field))
                    {
                        field = builder.DefineField("_" + property.Name, property.PropertyType, FieldAttributes.Private);
                        fields.Add(key, field);
                        propertyBuilder = builder.DefineProperty(property.Name, PropertyAttributes.None, property.PropertyType, null);
                    }
                    MethodInfo getter = property.GetGetMethod();
                    if (getter != null)
                    {
                        MethodBuilder method = builder.DefineMethod(face.FullName + ".get_" + property.Name, accessor, property.PropertyType, Type.EmptyTypes);
                        ILGenerator il = method.GetILGenerator();
                        il.Emit(OpCodes.Ldarg_0);
                        il.Emit(OpCodes.Ldfld, field);
                        il.Emit(OpCodes.Ret);
                        builder.DefineMethodOverride(method, getter);
                        if (propertyBuilder != null)
                            propertyBuilder.SetGetMethod(method);
                    }
                    MethodInfo setter = property.GetSetMethod();
                    if (setter != null)
                    {
                        MethodBuilder method = builder.DefineMethod(face.FullName + ".set_" + property.Name, accessor, null, new[] { property.PropertyType });
                        ILGenerator il = method.GetILGenerator();
                        il.Emit(OpCodes.Ldarg_0);
                        il.Emit(OpCodes.Ldarg_1);
                        il.Emit(OpCodes.Stfld, field);
                        il.Emit(OpCodes.Ret);
                        builder.DefineMethodOverride(method, setter);
                        if (propertyBuilder != null)
                            propertyBuilder.SetSetMethod(method);
                    }
                }
            }
            return builder.CreateType();
        }
    }

    /// <summary>
    /// Writes a message as XML: the root is named after the message type (attribute "type" holds its full name),
    /// each property is a child element, a list holds one element per item.
    /// </summary>
    internal static class XmlMessageSerializer
    {
        public static string Serialize(object message)
        {
            Type contract = MessageMapper.GetContract(message.GetType());
            XElement root = new XElement(XmlConvert.EncodeLocalName(contract.Name), new XAttribute("type", contract.FullName));
            WriteProperties(root, message);
            return root.ToString();
        }

        private static void WriteProperties(XElement parent, object value)
        {
            foreach (PropertyInfo property in value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanRead || property.GetIndexParameters().Length > 0)
                    continue;
                object propertyValue = property.GetValue(value, null);
                if (propertyValue != null)
                    parent.Add(Write(property.Name, propertyValue));
            }
        }

        private static XElement Write(string name, object value)
        {
            XElement element = new XElement(XmlConvert.EncodeLocalName(name));
            string text = Text(value);
            if (text != null)
            {
                element.Value = text;
            }
            else if (value is IEnumerable)
            {
                foreach (object item in (IEnumerable)value)
                {
                    if (item != null)
                        element.Add(Write(MessageMapper.GetContract(item.GetType()).Name, item));
                }
            }
            else
            {
                WriteProperties(element, value);
            }
            return element;
        }

        private static string Text(object value)
        {
            if (value is string)
                return (string)value;
            if (value is bool)
                return XmlConvert.ToString((bool)value);
            if (value is DateTime)
                return XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.RoundtripKind);
            if (value is Enum)
                return value.ToString();
            if (value is IFormattable)
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            if (value.GetType().IsPrimitive)
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            return null;
        }
    }
}
