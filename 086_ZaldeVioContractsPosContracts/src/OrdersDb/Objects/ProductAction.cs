namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The action of the product.
    /// </summary>
    [Serializable]
    [DataContract]
    public enum ProductAction
    {
        /// <summary>
        /// Value for an unknown/uninitialized action.
        /// </summary>
        [EnumMember]
        Undefined = -1,

        /// <summary>
        /// The Product's recipe (product and all it's included ingredients) was item_sold.
        /// </summary>
        [EnumMember]
        Recipe = 0,

        /// <summary>
        /// The product was added to the recipe.
        /// </summary>
        [EnumMember]
        Add = 1,

        /// <summary>
        /// Product is of type comment.
        /// </summary>
        [EnumMember]
        Comment = 2,

        /// <summary>
        /// Product is a choice.
        /// </summary>
        [EnumMember]
        Choice = 3,

        // Further values named by callers built against another version of this enum.
        NORMAL = Normal,  // name used by callers built against another version
        [EnumMember]
        Normal = 4,
        [EnumMember]
        NoCharge = 5,
        [EnumMember]
        Cancel = 6,
        [EnumMember]
        Void = 7,
        [EnumMember]
        PendingValue = 8,
        [EnumMember]
        Remove = 9
    }
}
