/*
 * Serializable data contract holding a cashless command's reply as a single Response string.
 */
using System;
using System.Runtime.Serialization;

using ZaldeVio.Contracts.PosContracts.Drivers;

namespace ZaldeVio.Contracts.Cashless.Models
{
    [Serializable]
    [DataContract]
    public class CashlessResponse
    {
        [DataMember]
        public string Response { get; set; }
    }

}
