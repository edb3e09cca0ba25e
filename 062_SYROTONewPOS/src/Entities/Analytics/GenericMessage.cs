/*
 * Abstract data-contract base for analytics messages. It carries the common header strings of a
 * hit and a protected dictionary of custom metrics that derived messages fill by index. The
 * dictionary itself is never serialized. Serializers see it only through CustomMetric, which
 * rebuilds index/value pairs from it on every read.
 */
using SYROTO.Common;
using SYROTO.NewPOS.Entities.Analytics.CustomMetrics;
using System.Runtime.Serialization;
using System.Linq;
using System.Collections.Generic;

namespace SYROTO.NewPOS.Entities.Analytics
{
    /// <summary>
    /// KnownType lets a DataContractSerializer write and read the four derived message types when
    /// they are declared as GenericMessage.
    /// </summary>
    [DataContract]
    [KnownType(typeof(EventMessage))]
    [KnownType(typeof(ScreenViewMessage))]
    [KnownType(typeof(ItemMessage))]
    [KnownType(typeof(TransactionMessage))]
    public abstract class GenericMessage : IMessage
    {
        private string _topic;
        private string _protocolVersion;
        private string _timeStamp;
        private string _clientId;
        private string _language;
        private string _source;
        private string _applicationName;
        private string _applicationId;
        private string _applicationVersion;
        private string _hitType;

        /// <summary>
        /// Stays null until it is first read through CustomMetricDictionary, so derived classes
        /// that use the field directly must allow for null.
        /// </summary>
        protected Dictionary<string, string> _customMetricDictionary;


        [IgnoreDataMember]
        protected Dictionary<string, string> CustomMetricDictionary
        {
            get
            {
                // Creates the dictionary lazily on first access, so callers going through this
                // property never see null.
                return _customMetricDictionary ?? (_customMetricDictionary = new Dictionary<string, string>());
            }
        }

        [DataMember]
        public string Topic
        {
            get { return _topic; }
            set { _topic = value; }
        }

        [DataMember]
        public string ProtocolVersion
        {
            get { return _protocolVersion; }
            set { _protocolVersion = value; }
        }

        [DataMember]
        public string TimeStamp
        {
            get { return _timeStamp; }
            set { _timeStamp = value; }
        }

        [DataMember]
        public string ClientId
        {
            get { return _clientId; }
            set { _clientId = value; }
        }

        [DataMember]
        public string Language
        {
            get { return _language; }
            set { _language = value; }
        }

        [DataMember]
        public string Source
        {
            get { return _source; }
            set { _source = value; }
        }

        [DataMember]
        public string ApplicationName
        {
            get { return _applicationName; }
            set { _applicationName = value; }
        }

        [DataMember]
        public string ApplicationId
        {
            get { return _applicationId; }
            set { _applicationId = value; }
        }

        [DataMember]
        public string ApplicationVersion
        {
            get { return _applicationVersion; }
            set { _applicationVersion = value; }
        }

        [DataMember]
        public string HitType
        {
            get { return _hitType; }
            set { _hitType = value; }
        }

        [DataMember]
        public IEnumerable<CustomMetric> CustomMetric
        {
            get
            {
                // Projects a fresh sequence on each read, in the dictionary's enumeration order.
                // An empty dictionary yields an empty sequence, not null.
                return CustomMetricDictionary.Select(e => new CustomMetric() { Index = e.Key, Value = e.Value });
            }
        }
    }
}
