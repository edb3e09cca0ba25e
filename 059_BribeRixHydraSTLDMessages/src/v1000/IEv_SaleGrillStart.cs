/*
 * A sale event with the same three members as IEv_SaleGrillRecipe, so only the type tells the two
 * apart.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IEv_SaleGrillStart : ISaleEvent
    {
        String vmProductCode
        {
            get;
            set;
        }
        String productCode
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
