/*
 * A promo id, a name and a count; IItem keeps a list of these for each line.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IPromo
    {
        String id
        {
            get;
            set;
        }
        String name
        {
            get;
            set;
        }
        int qty
        {
            get;
            set;
        }
    }
}
