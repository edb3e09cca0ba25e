/*
 * Holds the state flags for one order, mostly set from outside through public setters. The side
 * membership is the exception: it is derived from a single code stored through SetSideNumber.
 * SideShortNames starts as an empty sequence rather than null.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZaldeVio.Contracts.ALRIDEX.Model.Orders
{
    public class OrderStatus
    {
        /// <summary>
        /// Raw value from SetSideNumber. 1 means side 1 only, 2 means side 2 only, and 3 means
        /// both; any other value, including the default 0, means neither.
        /// </summary>
        private int _sideCode;

        public OrderStatus()
        {
            SideShortNames = Enumerable.Empty<string>();
        }
        public int Code { get; set; }

        public string Description { get; set; }

        public string TrackStatus { get; set; }

        public bool ItemsChangedAfterServed { get; set; }

        public bool IsInsertedOrder { get; set; }

        public bool IsSwapOrder { get; set; }

        public bool IsRunnerComplete { get; set; }

        public bool IsRunnerHeld { get; set; }

        public bool IsModified { get; set; }

        public bool IsVoid { get; set; }

        public bool CanBeSelected { get; set; }

        public bool CanBeRunnerSelected { get; set; }

        public bool IsInitiated { get; set; }

        public bool ChangedKsGroup { get; set; }

        public bool IsRecall { get; set; }

        public bool IsRecallSelected { get; set; }

        public bool IsSide1 => (_sideCode == 3 || _sideCode == 1);

        public bool IsSide2 => (_sideCode == 3 || _sideCode == 2);

        public bool IsMultiOrder { get; set; }

        public bool IsHeld { get; set; }

        public bool IsSkipCar { get; set; }

        public bool IsCurbside { get; set; }

        public bool IsMobile { get; set; }

        public bool IsWeb { get; set; }

        public bool IsCallCenter { get; set; }

        public IEnumerable<string> SideShortNames { get; set; }


        /// <summary>
        /// Stores the number unchecked; IsSide1 and IsSide2 interpret it on each read.
        /// </summary>
        public void SetSideNumber(int sideNumber)
        {
            _sideCode = sideNumber;
        }
    }
}
