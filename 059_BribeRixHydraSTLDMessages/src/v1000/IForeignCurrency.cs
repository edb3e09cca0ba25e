/*
 * A double exchangeRate with orientation and rounding strings and an int precision. How
 * orientation and rounding are applied to the rate is left to whoever reads them.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IForeignCurrency
    {
        String legacyId
        {
            get;
            set;
        }
        double exchangeRate
        {
            get;
            set;
        }
        String orientation
        {
            get;
            set;
        }
        int precision
        {
            get;
            set;
        }
        String rounding
        {
            get;
            set;
        }

    }
}
