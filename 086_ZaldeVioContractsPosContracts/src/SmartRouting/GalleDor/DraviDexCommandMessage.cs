/*
 * Command for one scheduled order, passed to ProcessDraviDexCommand and serialized as
 * GrillCommand.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.PosContracts.SmartRouting.GalleDor
{
    [Serializable]
    [XmlRoot(ElementName = "GrillCommand")]
    [DataContract(Name = "GrillCommand")]
    public class DraviDexCommandMessage
    {
        [DataMember]
        public DraviDexCommand Command;
        [DataMember]
        public string ScheduledOrderkey;
    }

    public enum DraviDexCommand
    {
        /// <summary>
        /// Numbering starts at 1, so an unset Command (0) matches no named member.
        /// </summary>
        Start = 1,
        Stop,
        Reset,
        Serve
    }
}
