namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Numeric definition of a Product's type.
    /// </summary>
    [Serializable]
    [DataContract]
    public enum ProductType
    {
        /// <summary>
        /// Product's type is undefined. This shouldn't be used unless the product info could not be found.
        /// </summary>
        [EnumMember]
        Undefined = 0,

        /// <summary>
        /// Product's type is a raw ingredient, a product composed of other raw ingredients.
        /// </summary>
        [EnumMember]
        RawIngredient = 1,
        RawItem = RawIngredient,  // name used by callers built against another version

        /// <summary>
        /// Product's type is a regular product, this would be the typical value for anything with a cost.
        /// </summary>
        [EnumMember]
        RegularProduct = 2,
        Product = RegularProduct,  // name used by callers built against another version
        NORMAL = RegularProduct,  // name used by callers built against another version

        /// <summary>
        /// Product's type is a value meal, a product with options of other products to choose from but which is sold as a single item.
        /// </summary>
        [EnumMember]
        ValueMeal = 3,

        /// <summary>
        /// Product's type is a choice, a group of other products from which only one is required/should be used to complete its processing. (Only visible after expanded).
        /// </summary>
        [EnumMember]
        Choice = 4,

        /// <summary>
        /// Product's type is a group of exclusive choices. (Could be considered a composed value meal type).
        /// </summary>
        [EnumMember]
        Group = 5,

        /// <summary>
        /// Product's type is a comment, a string of text only available for presentation purposes. It will not be sent to received as ALRIDEX destinations. It won't affect inventory either.
        /// </summary>
        [EnumMember]
        Comment = 6,

        Option = OptionalComponent,  // name used by callers built against another version
        /// <summary>
        /// Product's type is an optional component, Upsell type? When turned off, it be interprated as a RawIngredient, when turned on, it becomes a valid Product.
        /// </summary>
        [EnumMember]
        OptionalComponent = 7,

        Nfp = NonFoodProduct,  // name used by callers built against another version
        /// <summary>
        /// Non-food product.
        /// </summary>
        [EnumMember]
        NonFoodProduct = 8,

        /// <summary>
        /// Product's type is a coupon. Pertains to either coupons previously validated via the Promotion engine or as a standard entitlement missing redemption (needs validation).
        /// </summary>
        [EnumMember]
        Coupon = 9,

        /// <summary>
        /// BarCodeReceiptPromotion.
        /// </summary>
        [EnumMember]
        BarCodeReceiptPromotion = 10,
        
        /// <summary>
        /// Other (production sourced item).
        /// </summary>
        [EnumMember]
        Other = 11,

        // Further values named by callers built against another version of this enum.
        [EnumMember]
        ProductWithoutChoice = 12,
        [EnumMember]
        UnknownProductTypeSoWillBeIgnored = 13,
        [EnumMember]
        NonPhysicalItem = 14,
        [EnumMember]
        NoneType = 15,
        [EnumMember]
        Main = 16,
        [EnumMember]
        Complement = 17,
        [EnumMember]
        Advertisement = 18,
        [EnumMember]
        EmptizePlayer = 19,
        [EnumMember]
        Container = 20,
        [EnumMember]
        Association = 21,
        [EnumMember]
        SpecialComplement = 22,
        [EnumMember]
        MainWithChoices = 23,
        [EnumMember]
        Combo = 24,
        [EnumMember]
        ProductAssociation = 25,
        [EnumMember]
        None = 26
    }
}
