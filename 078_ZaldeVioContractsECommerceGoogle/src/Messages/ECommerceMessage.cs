using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace ZaldeVio.Contracts.ECommerceGoogleAnalytics.Messages
{
    /// <summary>
    /// Base for every analytics hit. It holds the union of all hit fields, sets the protocol
    /// version and timestamp at construction, and offers a hook that runs before translation.
    /// </summary>
    public class ECommerceMessage
        : MessageBase
    {
        /// <summary>
        /// Filled by MEF composition. TestRequiredParameter writes through it, so a message built
        /// outside composition has no logger to write to.
        /// </summary>
        [Import]
        public ILogger Logger;

        // Protocol Version : v=1
        // This value indicates the protocol version to be used. The current version is 1. This is required for every hit.
        public string ProtocolVersion { get; internal set; }

        /// <summary>
        /// Set once when the object is built, from the local clock with millisecond precision and
        /// no time zone offset, in the form yyyy-MM-ddTHH:mm:ss.fff.
        /// </summary>
        public string Timestamp { get; internal set; }

        // Google Client Id : cid=35009a79-1a05-49d7-b876-2b884d0f825b
        // This value must be a random UUID and must be sent in every hit. This value is the same value for all hits sent by a particular device or browser instance.
        // Example value : 35009a79-1a05-49d7-b876-2b884d0f825b
        public string ClientId { get; set; }

        public string Session { get; set; }

        public string Language { get; set; }

        public string Source { get; set; }

        // Application Name : an=RemoteDesktop
        // This value specifies the name of the application
        public string ApplicationName { get; set; }

        // Application ID : aid
        // A unique application identifier.
        public string ApplicationId { get; set; }

        // Application Version : av=26
        public string ApplicationVersion { get; set; }

        /// <summary>
        /// The base class returns an empty string. Each subclass returns its own hit type.
        /// </summary>
        public virtual string HitType { get { return ""; } }

        // Screen Name : cd=HomeScreen
        // A type of content  Might be displayed in multiple screens.
        public string ScreenName { get; set; }

        // Event Category : ec=hotspot1
        public string EventCategory { get; set; }

        // Event Action : ea=login
        public string EventAction { get; set; }

        // Event Label : el=googleSignin
        public string EventLabel { get; set; }

        // Event Value : ev=10
        public string EventValue { get; set; }

        // Transaction Id : ti=123
        public string TransactionId { get; set; }

        // Store Id (affiliate) : ta=123
        public string StoreId { get; set; }

        // Transaction Amount : tr=120
        public string TransactionAmount { get; set; }

        // Transaction Tax : tt=10
        public string TransactionTax { get; set; }

        // Item Name : in=item_name
        public string ItemName { get; set; }

        // Item Price : ip=120
        public string ItemPrice { get; set; }

        // Item Quantity : iq=1
        public string ItemQuantity { get; set; }

        // Item Code : ic=item_price
        public string ItemCode { get; set; }

        // Item Category : iv=item_category
        public string ItemCategory { get; set; }

        // Currency Code : cu=USD
        public string CurrencyCode { get; set; }

        // Timing Category : utc=JITActivationTime
        public string TimingCategory { get; set; }

        // Timing Variable : utv=Total
        public string TimingVariable { get; set; }

        // Timing Time : utt=1300
        public string TimingTime { get; set; }

        // Timing Label : utl=Load
        public string TimingLabel { get; set; }

        // Exception Description : exd=Great%20exception
        public string Exception { get; set; }

        // Is Fatal : exf=1
        public bool FatalException { get; set; }

        /// <summary>
        /// Nothing here initializes this list, so it stays null unless the sender fills it.
        /// </summary>
        public List<CustomMetric> CustomMetric { get; set; }

        /// <summary>
        /// Subclasses pass their DefaultTopic, which MessageBase receives as the topic.
        /// </summary>
        [JsonConstructor]
        protected ECommerceMessage(string defaultTopic) : base(defaultTopic)
        {
            ProtocolVersion = "1";
            Timestamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff");
        }

        /// <summary>
        /// Runs before translation. The base does nothing, and subclasses check required fields and
        /// may fill in derived ones.
        /// </summary>
        public virtual void BeforeTranslating()
        {
        }

        /// <summary>
        /// A null or empty value only produces a debug log line. Nothing is thrown, and the message
        /// still goes on to translation.
        /// </summary>
        protected void TestRequiredParameter(string name, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                Logger.WriteDebug("Missing required parameter " + name);
            }
        }
    }
}
