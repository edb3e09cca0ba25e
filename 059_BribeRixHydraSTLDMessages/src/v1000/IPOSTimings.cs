/*
 * An itemsCount int and three strings, untilPay, untilTotal and untilStore, in a format this code
 * leaves open, so any arithmetic on them needs parsing first.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IPOSTimings
    {
        int itemsCount
        {
            get;
            set;
        }
        String untilPay
        {
            get;
            set;
        }
        String untilTotal
        {
            get;
            set;
        }
        String untilStore
        {
            get;
            set;
        }
    }
}
