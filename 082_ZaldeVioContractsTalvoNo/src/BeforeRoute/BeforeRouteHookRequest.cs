using System;
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace ZaldeVio.Contracts.TalvoNo.BeforeRoute
{
    /// <summary>
    /// The request to the before route hook.
    /// </summary>
    [Serializable]
    [DataContract]
    public class BeforeRouteHookRequest
    {
        /// <summary>
        /// Gets or sets the source of this message. Generally this will be "DT" 
        /// </summary>
        /// <remarks>Required</remarks>
        [DataMember]
        public string Originator { get; set; }

        /// <summary>
        /// Gets or sets the requested destination.
        /// </summary>
        /// <remarks>Required</remarks>
        [DataMember]
        public string Destination { get; set;}

        /// <summary>
        /// Gets or sets the type of the destination.
        /// </summary>
        /// <value>
        /// The type of the destination.
        /// </value>
        [DataMember]
        public DestinationType DestinationType { get; set; }

        /// <summary>
        /// Details about the order being routed
        /// </summary>
        /// <remarks>Required</remarks>
        [DataMember]
        public Order Order { get; set; }

        /// <summary>
        /// to make it extensible, each order should also send a dictionary of parameters that could be REQUIRED situationally
        /// e.g. istore, hasemployeecard, ispassport, is priority order, is digital order
        /// </summary>
        [DataMember]
        public IDictionary<string, string> Parameters { get; set; }

        /// <summary>
        /// Gets or sets the business day for this request
        /// </summary>
        [DataMember]
        public DateTime BusinessDay { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BeforeRouteHookRequest"/> class.
        /// </summary>
        public BeforeRouteHookRequest()
        {
            // Parameters starts empty so callers can add keys without a null check; keys are
            // case-sensitive under the default comparer. A deserialized request may bypass this
            // constructor, and if the sender set null, Parameters arrives null.
            Parameters = new Dictionary<string, string>();
        }
    }
}
