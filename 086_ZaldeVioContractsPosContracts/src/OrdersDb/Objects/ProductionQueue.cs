/*
 * Names a production queue by id, with an optional queue type that stays null when not given.
 */
namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class ProductionQueue
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public ProductionQueueType? Type { get; set; }
    }
}
