/*
 * Request passed to ISmartRouting.ProcessCommand. It carries a ProductionCommand, the queue it
 * came from and a short numeric id.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;

namespace ZaldeVio.Contracts.PosContracts.SmartRouting
{
    [Serializable]
    [XmlRoot(ElementName = "CommandRequest")]
    [DataContract(Name = "CommandRequest")]
    public class CommandRequest
    {
        public CommandRequest()
        {
            // The cast keeps only the low 16 bits of the tick count, so Id lies in 0..65535 and
            // repeats; for example, ticks of 65,537 give Id 1.
            Id = (UInt16)DateTime.Now.Ticks;
        }

        [DataMember(Name = "id")]
        public UInt16 Id { get; set; }

        [DataMember (Name = "QueueSource")]
        public string QueueSource { get; set; }
        
        [DataMember(Name = "Command")]
        [XmlElement("Command")]
        public ProductionCommand Command { get; set; }
    }
}
