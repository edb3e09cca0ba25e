/*
 * Describes a production command's id, name, originator, destination, destination queue type and
 * local time, plus a CustomData bag that the constructor creates.
 */
namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
    using System;
    using System.Runtime.Serialization;
    using ZaldeVio.Framework;

    [Serializable]
    [DataContract]
    public class ProductionCommandHeader
    {
        private ProductionCommandId _id;

        public ProductionCommandHeader()
        {
            CustomData = new CustomData();
        }

        [DataMember]
        public CustomData CustomData { get; private set; }

        [DataMember]
        public ProductionCommandId Id
        {
            get
            {
                return _id;
            }
            // A value the comparison finds below zero is dropped without error and the previous id
            // is kept. For example, setting -1 on a new header leaves the default
            // ProductionCommandId in place.
            set
            {
                if (value >= 0)
                {
                    _id = value;
                }
            }
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Originator { get; set; }

        [DataMember]
        public string Destination { get; set; }

        [DataMember]
        public ProductionQueueType DestinationType { get; set; }

        [DataMember]
        public DateTime LocalTime { get; set; }
    }
}
