namespace SYROTO.NewPOS.Configuration.Entities
{
    using System.Xml.Serialization;

    /// <summary>
    /// Enumeration of the possible product statuses
    /// </summary>
    public enum ProductStatusCode
    {
        /// <summary>
        /// No XmlEnum name, so the serializer writes this value as "None".
        /// </summary>
        None,

        /// <summary>
        /// Active
        /// </summary>
        [XmlEnum("ACTIVE")]
        Active,

        /// <summary>
        /// Inactive
        /// </summary>
        [XmlEnum("INACTIVE")]
        Inactive
    }

    /// <summary>
    /// Enumeration of the possible products classes
    /// </summary>
    public enum ProductClass
    {
        /// <summary>
        /// No XmlEnum name, so the serializer writes this value as "None".
        /// </summary>
        None,

        /// <summary>
        /// Product 
        /// </summary>
        [XmlEnum("PRODUCT")]
        Product,

        /// <summary>
        /// Value Meal
        /// </summary>
        [XmlEnum("VALUE_MEAL")]
        Value_Meal,

        /// <summary>
        /// Non Food Product
        /// </summary>
        [XmlEnum("NON_FOOD_PRODUCT")]
        Non_Food_Product,

        /// <summary>
        /// Comment, Comment class is used to pass one or more text lines 
        /// </summary>
        [XmlEnum("COMMENT")]
        Comment,

        /// <summary>
        /// Choice - e.g. Coke vs Diet Coke
        /// </summary>
        [XmlEnum("CHOICE")]
        Choice,

        /// <summary>
        /// Product class for coupons; the XML name is plural, unlike the other entries.
        /// </summary>
        [XmlEnum("COUPONS")]
        Coupons,

        /// <summary>
        /// Raw item - products that are not added to the receipt but control additional items in the hash that are. 
        /// </summary>
        [XmlEnum("RAW_ITEM")]
        Raw_Item,

        /// <summary>
        /// Promotion 
        /// </summary>
        [XmlEnum("PROMOTION")]
        Promotion,

        /// <summary>
        /// Group 
        /// </summary>
        [XmlEnum("GROUP")]
        Group,

        /// <summary>
        /// Other Receipts 
        /// </summary>
        [XmlEnum("OTHER_RECEIPTS")]
        Other_Receipts
    }
}
