/*
 * Lists product class codes cast from the class attribute. The numbering skips 5 and 7, and any
 * other integer still casts without error.
 */
using BribeRix.Hydra.COD.Messages.v1000;

namespace BribeRix.Hydra.COD.Messages.v1000
{
    public enum ProductClass
    {
        PC_UNIDEFINED_KIND  = 0,
        PC_RAW_ITEM         = 0x01,
        PC_PRODUCT          = 0x02,
        PC_VALUE_MEAL       = 0x03,
        PC_CHOICE           = 0x04,
        PC_COMMENT          = 0x06,
        PC_NON_FOOD_PRODUCT = 0x08,
        PC_COUPONS          = 0x09	
    }
}
