/*
 * Immutable value holding one reduced open/close status; it keeps the error as a raw int and turns
 * it into an OpenCloseError only when Error is read.
 */
using System;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.OpenClose
{
    public struct OpeningCloseStatusItem
    {
        private readonly int _errorCode;

        public OpeningCloseStatusItem(bool isOpenDay, bool isForced, DateTime businessDate, bool canOpenClose, int errorCode, int numberOfPos) : this()
        {
            IsOpenDay = isOpenDay;
            IsForced = isForced;
            BusinessDate = businessDate;
            CanOpenClose = canOpenClose;
            NumberOfPos = numberOfPos;
            _errorCode = errorCode;
        }

        public bool IsOpenDay { get; }

        public bool IsForced { get; }

        public DateTime BusinessDate { get; }

        public bool CanOpenClose { get; }

        /// <summary>
        /// Each read calls Create with a copy of this struct, so two reads give two distinct
        /// objects; compare errors by Id or by the int conversion, not by reference.
        /// </summary>
        public OpenCloseError Error { get { return OpenCloseError.Create(_errorCode, this); } }

        public int NumberOfPos { get; }
    }
}
