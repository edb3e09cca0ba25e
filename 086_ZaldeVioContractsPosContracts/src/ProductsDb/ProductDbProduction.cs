/*
 * Groups a product's production settings: display flags, grill and buffer options, route ids,
 * substitution items and assorted codes. ProductDbProduction holds the settings and points to the
 * three small flag classes defined beside it for the display, grill and buffer groups. No
 * constructor sets defaults, so the nested objects and lists are null until assigned.
 */
namespace ZaldeVio.Contracts.PosContracts.ProductsDb
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Its property names start in lower case, and DataMember without a Name uses those names as
    /// the serialized keys.
    /// </summary>
    [Serializable]
    [DataContract]
    public class AlridexDisplay
    {
        [DataMember]
        public bool showOnMain { get; set; }
        [DataMember]
        public bool showOnMFY { get; set; }
        [DataMember]
        public bool doNotDecompVM { get; set; }
        [DataMember]
        public bool showOnSummary { get; set; }
    }

    [Serializable]
    [DataContract]
    public class Grillable
    {
        [DataMember]
        public bool DoNotPrint { get; set; }
        [DataMember]
        public bool Status { get; set; }
    }

    [Serializable]
    [DataContract]
    public class UseBufferEngine
    {
        [DataMember]
        public bool IsBunBuffer { get; set; }
        [DataMember]
        public bool Status { get; set; }
    }

    [Serializable]
    [DataContract]
    public class ProductDbProduction
    {
        [DataMember]
        public bool AutoGrill { get; set; }

        [DataMember]
        public AlridexDisplay AlridexDisplay { get; set; }

        [DataMember]
        public Grillable Grillable { get; set; }

        [DataMember]
        public List<int> AlridexRoutes { get; set; }

        [DataMember]
        public int BunPrepTypeId { get; set; }

        [DataMember]
        public string Ppg { get; set; }

        [DataMember]
        public UseBufferEngine UseBufferEngine { get; set; }

        [DataMember]
        public string NgAbsCode { get; set; }

        [DataMember]
        public string NgAbsVolume { get; set; }

        [DataMember]
        public bool TriggerDisplayOnOrb { get; set; }

        /// <summary>
        /// Lists many source item codes against the single TargetSubstitutionItem code below.
        /// </summary>
        [DataMember]
        public List<int> SourceSubstitutionItems { get; set; }

        [DataMember]
        public int TargetSubstitutionItem { get; set; }

        [DataMember]
        public bool DisplayNumbersInsteadofModifiers { get; set; }

        [DataMember]
        public List<int> NonRequiredChoices { get; set; }
    }
}
