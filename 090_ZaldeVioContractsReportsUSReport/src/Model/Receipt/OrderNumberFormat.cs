/*
 * Builds an order number from the major part, left-padded with zeros and cut to its last two
 * characters, adding "/minor" when minor parses to nonzero: "7","0" gives "07", and "123","4"
 * gives "23/4".
 */
using System;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    public class OrderNumberFormat : IPosMountOrder
    {
        public string GetOrderNumber(string order, string major, string minor, string tenderPOS, bool showRecallerId)
        {
            string number = "";
            while (major.Length < 2)
            {
                major = "0" + major;
            }
            number = major.Substring(major.Length - 2, 2);
            if (Int32.Parse(minor) != 0)
            {
                number += "/" + minor;
            }
            // Major "-1" with minor "-1" produces "-1/-1", which is returned as an empty string.
            if (number == "-1/-1")
            {
                return "";
            }
            return number;
        }
    }
}
