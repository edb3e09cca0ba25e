/*
 * Builds a short order number from characters 3 to 6 of the POS or order identifier plus the last
 * two digits of major, zero-padded, adding "/minor" when minor is nonzero.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    public class LargeOrderNumberFormat : IPosMountOrder
    {
        public string GetOrderNumber(string order, string major, string minor, string tenderPOS, bool showRecallerId)
        {
            string res = "";
            while (major.Length < 2)
            {
                major = "0" + major;
            }
            // large order number
            if (showRecallerId && tenderPOS != null)
            {
                // For example, "0001234" with major "5" gives "123405"; the source string needs at
                // least seven characters.
                res = tenderPOS.Substring(3, 4) + major.Substring(major.Length - 2, 2);
            }
            else
            {
                res = order.Substring(3, 4) + major.Substring(major.Length - 2, 2);
            }
            if (int.Parse(minor) != 0)
            {
                res += "/" + minor;
            }

            return res;
        }
    }
}
