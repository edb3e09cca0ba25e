/*
 * A code and an int quantity; IEv_BreakValueMeal lists these as its components.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IProduct
    {
        String code
        {
            get;
            set;
        }
        int quantity
        {
            get;
            set;
        }
    }
}
