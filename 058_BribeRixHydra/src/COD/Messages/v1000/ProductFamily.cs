/*
 * Lists product family codes numbered 0 to 11 in sequence, which Product and Grill cast from the
 * family attribute. An integer outside that range still casts.
 */
using BribeRix.Hydra.COD.Messages.v1000;

namespace BribeRix.Hydra.COD.Messages.v1000
{
    public enum ProductFamily
    {
        BREAKFAST_ENTREE	 = 0,
        BREAKFAST_SIDE		 = 1,
        REGULAR_ENTREE		 = 2,
        FRIES				 = 3,
        DESSERT				 = 4,
        SHAKES				 = 5,
        BREAKFAST_DRINK		 = 6,
        REGULAR_DRINK		 = 7,
        NON_PRODUCT			 = 8,
        GIFT_COUPON			 = 9,
        SALADS				 = 10,
        FG_UNDEFINED		 = 11
    }
}
