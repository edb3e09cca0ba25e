/*
 * Reply wrapper that holds a single OrderResponseCode, serialized under the OrderResponse name.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using ZaldeVio.Contracts.PosContracts.OrdersDb;

namespace ZaldeVio.Contracts.PosContracts.SmartRouting
{
    [Serializable]
    [XmlRoot(ElementName = "OrderResponse")]
    [DataContract(Name = "OrderResponse")]
    public class OrderResponse
    {
        public OrderResponse()
        {
        }

        [DataMember]
        public OrderResponseCode ResponseCode { get; set; }
    }

    public enum OrderResponseCode
    {
        /// <summary>
        /// Values are fixed explicitly from 0 to 2, so KeepView is the code of a response whose
        /// ResponseCode is never set.
        /// </summary>
        KeepView=0,
        AbortView=1,
        UseCurrentView=2
    }

}
