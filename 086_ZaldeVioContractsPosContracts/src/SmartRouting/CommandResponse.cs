/*
 * Reply from ProcessCommand, made of a response code, a ProductionCommand and custom data.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.PosContracts.SmartRouting
{
    [Serializable]
    [XmlRoot(ElementName = "CommandResponse")]
    [DataContract(Name = "CommandResponse")]
    public class CommandResponse
    {
        public CommandResponse()
        {
            // This is created here because the setter is private, so callers add to the existing
            // object rather than replacing it.
            CustomData = new CustomData();
        }

        [DataMember]
        public CommandResponseCode ResponseCode { get; set; }

        [XmlElement("Command")]
        [DataMember(Name = "Command")]
        public ProductionCommand Command { get; set; }

        [DataMember]
        public CustomData CustomData { get; private set; }
    }

    /// <summary>
    /// Continue is 0, so a response whose code is never set means Continue; Abort and
    /// UseThisCommand follow as 1 and 2.
    /// </summary>
    public enum CommandResponseCode
    {
        Continue = 0,
        Abort,
        UseThisCommand
    }

}
