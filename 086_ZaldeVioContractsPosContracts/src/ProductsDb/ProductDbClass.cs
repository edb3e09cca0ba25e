namespace ZaldeVio.Contracts.PosContracts.ProductsDb
{
    /// <summary>
    /// Product legacy family flag.
    /// </summary>
    public enum ProductDbClass
    {
        Undefined = UndefinedKind,  // name used by callers built against another version
        /// <summary>
        /// Product db class undefined.
        /// </summary>
        UndefinedKind = 0,

        /// <summary>
        /// Product db raw item class.
        /// </summary>
        RawItem = 1,
        Item = RawItem,  // name used by callers built against another version

        /// <summary>
        /// Product db product class.
        /// </summary>
        Product = 2,
        Regular = Product,  // name used by callers built against another version

        ValueMealCombo = ValueMeal,  // name used by callers built against another version
        /// <summary>
        /// Product db value meal class.
        /// </summary>
        ValueMeal = 3,

        /// <summary>
        /// Product db product choice class.
        /// </summary>
        Choice = 4,
        ValueMealChoice = Choice,  // name used by callers built against another version

        /// <summary>
        /// Product db product group class.
        /// </summary>
        Group = 5,
        ProductGroup = Group,  // name used by callers built against another version

        /// <summary>
        /// Product db comment class.
        /// </summary>
        Comment = 6,

        /// <summary>
        /// Product db option class.
        /// </summary>
        Option = 7,

        /// <summary>
        /// Product db option non-food product class.
        /// </summary>
        NonFoodProduct = 8,

        /// <summary>
        /// Product db coupons class.
        /// </summary>
        Coupons = 9,
        Coupon = Coupons,  // name used by callers built against another version

        /// <summary>
        /// Product db promotion class.
        /// </summary>
        Promotion = 10,

        /// <summary>
        /// Product db other receipts class.
        /// </summary>
        OtherReceipts = 11,

        // Further values named by callers built against another version of this enum.
        MealUj = 12,
        PartialOrGame = 13
    }
}
