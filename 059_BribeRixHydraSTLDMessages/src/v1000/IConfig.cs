/*
 * Declares a flat set of settable store settings with no logic of its own. Flags such as
 * acceptNegativeQty are typed int rather than bool, and the four breakfast start and stop times
 * are plain strings, so any parsing or range checking falls to whoever reads them. ITRX_BaseConfig
 * carries one as its config.
 */
using System;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public interface IConfig
    {
        int acceptNegativeQty
        {
            get;
            set;
        }
        int acceptZeroPricePMix
        {
            get;
            set;
        }
        int menuPriceBasis
        {
            get;
            set;
        }
        String weekDayBreakfastStartTime
        {
            get;
            set;
        }
        String weekDayBreakfastStopTime
        {
            get;
            set;
        }
        String weekEndBreakfastStartTime
        {
            get;
            set;
        }
        String weekEndBreakfastStopTime
        {
            get;
            set;
        }
        int decimalPlaces
        {
            get;
            set;
        }
        int checkRefund
        {
            get;
            set;
        }
        /// <summary>
        /// A string, unlike the int flags above, so its accepted values are whatever text the
        /// sender uses.
        /// </summary>
        String grandTotalFlag
        {
            get;
            set;
        }
        String storeId
        {
            get;
            set;
        }
        String storeName
        {
            get;
            set;
        }
        String floatPriceTenderId
        {
            get;
            set;
        }
    }
}
