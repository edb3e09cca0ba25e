using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Microkernel.Plugins;
using ZaldeVio.Framework.Persistence;
using Xunit;

namespace ZaldeVio.Microkernel.Tests
{
    public class ConfigurationArgumentsTests
    {
        /// <summary>A document store in a dictionary: OpenSession, Store(document, id), Load&lt;T&gt;(id), SaveChanges.</summary>
        internal class DictionaryStore : RealProxy
        {
            private readonly Dictionary<string, object> _documents;

            private DictionaryStore(Type type, Dictionary<string, object> documents) : base(type)
            {
                _documents = documents;
            }

            public static IPersistence Create()
            {
                return (IPersistence)new DictionaryStore(typeof(IPersistence), new Dictionary<string, object>()).GetTransparentProxy();
            }

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                object result = null;
                switch (call.MethodName)
                {
                    case "OpenSession":
                        result = new DictionaryStore(typeof(IPersistenceSession), _documents).GetTransparentProxy();
                        break;
                    case "Store":
                        _documents[(string)call.Args[1]] = call.Args[0];
                        break;
                    case "Load":
                        _documents.TryGetValue((string)call.Args[0], out result);
                        break;
                    case "SaveChanges":
                    case "Dispose":
                        break;
                    default:
                        throw new NotSupportedException(call.MethodName);
                }

                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        private static IConfigurationManager CreateManager(IPersistence persistence)
        {
            var type = typeof(PluginsManager).Assembly.GetType("ZaldeVio.Framework.Microkernel.Configuration.ConfigurationManager", true);
            return (IConfigurationManager)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { new PluginsManager(), persistence }, null);
        }

        [Fact]
        public void C_arguments_are_stored_as_configuration_sections()
        {
            var store = DictionaryStore.Create();

            CreateManager(store).AddFromArguments(new[] { "-CDb,Port=8080", "-CDb,Host=", "-DPort=1", "-CNoValue" });

            var section = CreateManager(store).ReadSection("Db");
            Assert.Equal("8080", section.Get("Port").ValueString);
            Assert.Equal("", section.Get("Host").ValueString);
            Assert.Null(CreateManager(store).ReadSection("NoValue"));
        }
    }
}
