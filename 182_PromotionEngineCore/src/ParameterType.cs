/*
 * Lists the kinds of value a promotion parameter can take and pairs each kind with a validator
 * type through the ParameterValidator attribute. The validators live in the Validators namespace.
 */
using PromotionEngine.Core.Validators;

namespace PromotionEngine.Core
{
    /// <summary>
    /// The enum is stored as a short, and every member has an explicit number from 0 to 14, so
    /// reordering the members does not change their values.
    /// </summary>
    public enum ParameterType : short
    {
        [ParameterValidator(typeof(DateValidator))]
        Date = 0,
        [ParameterValidator(typeof(DateSetValidator))]
        DateSet = 1,
        [ParameterValidator(typeof(HourOfDayValidator))]
        HourOfDay = 2,
        [ParameterValidator(typeof(DayOfWeekValidator))]
        DayOfWeek = 3,
        [ParameterValidator(typeof(ProductSetValidator))]
        ProductSet = 4,
        [ParameterValidator(typeof(StringValidator))]
        String = 5,
        [ParameterValidator(typeof(IntegerValidator))]
        Integer = 6,
        [ParameterValidator(typeof(DecimalValidator))]
        Decimal = 7,
        [ParameterValidator(typeof(PriceValidator))]
        Price = 8,
        [ParameterValidator(typeof(BooleanValidator))]
        Boolean = 9,
        [ParameterValidator(typeof(ProductValidator))]
        Product = 10,
        [ParameterValidator(typeof(DiscountValidator))]
        Discount = 11,
        [ParameterValidator(typeof(ProductMapValidator))]
        ProductMap = 12,
        [ParameterValidator(typeof(PromotionValidator))]
        Promotion = 13,
        /// <summary>
        /// Every member here carries a ParameterValidator attribute, so a new member should name
        /// its validator the same way.
        /// </summary>
        [ParameterValidator(typeof(SortModeValidator))]
        SortMode = 14
    }
}
