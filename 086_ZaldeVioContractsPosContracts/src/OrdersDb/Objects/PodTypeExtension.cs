/*
 * Converts PodType values to long and short text names, and parses any such name back to a
 * PodType. Two fixed tables map each listed value to its names. The static constructor merges both
 * tables and the enum member names into one case-insensitive reverse lookup, so FromName accepts
 * any of the three spellings. Every lookup uses the dictionary indexer, so a value or name that is
 * not in the tables throws KeyNotFoundException.
 */
namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
    using System.Collections.Generic;
    using System.Linq;

    public static class PodTypeExtension
    {
        private static readonly Dictionary<PodType, string> LongNames =
            new Dictionary<PodType, string>
                {
                    { PodType.FrontCounter, "FRONT_COUNTER" },
                    { PodType.DriveThrough, "DRIVE_THRU" },
                    { PodType.WalkThrough, "WALK_THRU" },
                    { PodType.Delivery, "DELIVERY" },
                    { PodType.ColdKiosk, "COLDKIOSK" },
                    { PodType.GalveRel, "GALVEREL" },
                    { PodType.ObviRio, "OBVIRIO" },
                    { PodType.ColdKioskDrink, "COLDKIOSK_DRINK" },
                    { PodType.Cso, "CSO" },
                    { PodType.Hot, "HOT" },
                    { PodType.Tss, "TSS" },
                    { PodType.Local, "LOCAL" },
                    { PodType.Rps, "RPS" },
                    { PodType.Lorrevex, "LORREVEX" },
                    { PodType.Chipotle, "CHIPOTLE" },
                    { PodType.PrideNex, "BOSTON" },
                    { PodType.Zenlelia, "ZENLELIA" },
                    { PodType.Pickup, "PICKUP" }
                }; 

        private static readonly Dictionary<PodType, string> ShortNames =
            new Dictionary<PodType, string>
                {
                    { PodType.FrontCounter, "FC" },
                    { PodType.DriveThrough, "DT" },
                    { PodType.WalkThrough, "WT" },
                    { PodType.Delivery, "DLV" },
                    { PodType.ColdKiosk, "CK" },
                    { PodType.GalveRel, "MCC" },
                    { PodType.ObviRio, "MCE" },
                    { PodType.ColdKioskDrink, "CKD" },
                    { PodType.Cso, "CSO" },
                    { PodType.Hot, "HOT" },
                    { PodType.Tss, "TSS" },
                    { PodType.Local, "LOCAL" },
                    { PodType.Rps, "RPS" },
                    { PodType.Lorrevex, "LORREVEX" },
                    { PodType.Chipotle, "CHIPOTLE" },
                    { PodType.PrideNex, "BOSTON" },
                    { PodType.Zenlelia, "ZENLELIA" },
                    { PodType.Pickup, "PICKUP" }
                }; 

        /// <summary>
        /// Filled once by the static constructor. Keys compare with invariant culture and ignore
        /// case, so "dt", "DT" and "Dt" all resolve to DriveThrough.
        /// </summary>
        private static readonly Dictionary<string, PodType> NamesToPod = new Dictionary<string, PodType>(System.StringComparer.InvariantCultureIgnoreCase);

        static PodTypeExtension()
        {
            // Long names go in first and short names second. Where both tables give the same
            // string, such as "CSO" for Cso, the later write lands on the same key with the same
            // pod, so nothing is lost.
            foreach (var mName in LongNames.Concat(ShortNames))
            {
                NamesToPod[mName.Value] = mName.Key;
            }

            // Enum member names are added last, so "FrontCounter" parses as well as
            // "FRONT_COUNTER" and "FC". Any table text equal to a member name is overwritten here.
            foreach (var mSelf in typeof(PodType).GetEnumValues())
                NamesToPod[mSelf.ToString()] = (PodType) mSelf;
        }

        public static string ToLongName(this PodType self)
        {
            return LongNames[self];
        }

        public static string ToShortName(this PodType self)
        {
            return ShortNames[self];
        }

        /// <summary>
        /// A null name makes the dictionary throw ArgumentNullException.
        /// </summary>
        public static PodType FromName(this string name)
        {
            return NamesToPod[name];
        }
    }
}
