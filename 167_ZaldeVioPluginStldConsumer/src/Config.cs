/*
 * Declares the settings section read by the STLD consumer plugin: the XML-RPC endpoint and request
 * timeout applied to its proxy, the wait between import passes, and the number of events asked for
 * per request.
 */
using System;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugin.StldConsumer
{
    public class Config : ConfigurationSectionHolder
    {       
        public readonly UriParameter Url = new UriParameter("Url", "XmlRpc Server URL") { DefaultValue = new Uri("http://127.0.0.1:8080/goform/RPC2")};

        public readonly IntParameter Timeout = new IntParameter("TimeOut", "XMLRPC request timeout in milliseconds") { DefaultValue = 30000 };

        /// <summary>
        /// Defaults to one minute; the plugin uses this TimeSpan as the delay before rearming its
        /// import timer after each pass.
        /// </summary>
        public readonly TimeSpanParameter Interval = new TimeSpanParameter("Interval", "Time inteval between each XMLRPC request in milliseconds") { DefaultValue = new TimeSpan(0, 1, 0) };

        public readonly IntParameter MaxEventsByRequest = new IntParameter("MaxEventsByRequest", "Max number of events to be returned by XMLRPC request") { DefaultValue = 50 };

        public Config() : base("STLDConsumer", "Stld Consumer parameter")
        {
        }
    }
}
