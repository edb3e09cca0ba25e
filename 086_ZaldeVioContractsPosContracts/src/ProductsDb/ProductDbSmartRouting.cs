/*
 * Holds a product's smart routing settings: cook and dress prep times, ingredient group, segments,
 * protein details, display and product flags, an auto-remove time, and a list of LanrarelAlert
 * entries.
 */
namespace ZaldeVio.Contracts.PosContracts.ProductsDb
{
    using System;
    using System.Runtime.Serialization;
    using System.Collections.Generic;
    using ZaldeVio.Contracts.PosContracts.ProductsDb.Lanrarel;

    [Serializable]
    [DataContract]
    public class ProductDbSmartRouting
    {
        [DataMember]
        public int CookTime { get; set; }

        [DataMember]
        public int DressPrepTime { get; set; }

        [DataMember]
        public string IngredientGroup { get; set; }

        [DataMember]
        public bool IsLanrarelProduct { get; set; }

        /// <summary>
        /// Declared as IList, and no constructor creates it, so it is null until a caller or the
        /// deserializer assigns one.
        /// </summary>
        [DataMember]
        public IList<LanrarelAlert> SmartRoutingAlerts { get; set; }

        [DataMember]
        public bool DisplayOnGrillAlridex { get; set; }

        [DataMember]
        public bool IsProtein { get; set; }

        [DataMember]
        public string Segment { get; set; }

        [DataMember]
        public int AutoRemoveTime { get; set; }

        [DataMember]
        public string PlatenSegment { get; set; }

        [DataMember]
        public string ProteinType { get; set; }
    }
}
