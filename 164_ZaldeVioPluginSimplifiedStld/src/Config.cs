/*
 * Defines the plugin's "SimplifiedStld" configuration section. It holds the store identifiers, the
 * export flags, the retention period, a nested day-part table, and the XML-RPC endpoint and
 * timeout. The plugin keeps one instance of it. The plugin applies Url and Timeout to its RPC
 * proxy, copies StoreId, RfmId and StoreDbSeqNumber into each response, uses daysToKeep to reject
 * old business dates, and passes the whole object to every StldParser it creates.
 */
using System;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugin.SimplifiedStld 
{
    public class Config : ConfigurationSectionHolder
    {
        public readonly StringParameter StoreDbSeqNumber = new StringParameter("StoreDBSeqNumber", "Version of the store-db file");
        public readonly IntParameter StoreId = new IntParameter("StoreId", "Store identification number");
        public readonly IntParameter RfmId = new IntParameter("RfmId", "Rfm identification number");

        public readonly BooleanParameter exportCustomerId = new BooleanParameter("exportCustomerId", "Customer Id shown masked or plain text");
        public readonly BooleanParameter exportNameOnCard = new BooleanParameter("exportNameOnCard", "Customer's name on card shown masked or plain text");
        public readonly BooleanParameter exportCardNumber = new BooleanParameter("exportCardNumber", "Customer's card number on card shown masked or plain text");
        public readonly BooleanParameter exportAuthorizationCode = new BooleanParameter("exportAuthorizationCode", "Payment authorization code shown masked or plain text");
        public readonly BooleanParameter exportPCIHashKey = new BooleanParameter("exportPCIHashKey", "Cashless Payment PCI vendor-generated hash key shown masked or plain text");

        /// <summary>
        /// GenerateSimplifiedStldViews returns null for a business date earlier than today minus
        /// this many days. With 7, a date eight days back is rejected, while one exactly seven days
        /// back at midnight is still served.
        /// </summary>
        public readonly IntParameter daysToKeep = new IntParameter("DaysToKeep", "Maximum time in days to keep former STLD records");

        /// <summary>
        /// Nested section read through DayPartConfig.GetDayPart, which maps a time of day to a
        /// day-part name.
        /// </summary>
        public readonly DayPartConfig DayPartTable = new DayPartConfig();

        /// <summary>
        /// Used unless configured otherwise. It is converted to a string and set on the RPC proxy
        /// in ConfigureRpc.
        /// </summary>
        public readonly UriParameter Url = new UriParameter("Url", "XmlRpc Server URL") 
        {
            DefaultValue = new Uri("http://127.0.0.1:8080/goform/RPC2")
        };

        /// <summary>
        /// In milliseconds. It serves both as the proxy's per-request timeout and as the deadline
        /// for polling the production-list job to completion.
        /// </summary>
        public readonly IntParameter Timeout = new IntParameter("TimeOut", "XMLRPC request timeout in milliseconds") 
        {
            DefaultValue = 60000
        };

        public Config() : base("SimplifiedStld", "STLD xml converted to JSON format divided in different views for easier analysis") 
        {}
    }
}
