/*
 * Validates a dotted IPv4 string and writes it as a 15-character field. In the default mode,
 * leading zeros are stripped from each segment. In zero-allowed mode, the input must already be
 * exactly 15 characters and is passed through as given.
 */
using System.Linq;

namespace TalvaBex.Param
{
    class IpParam : IParam
    {
        private const int IP_STRING_LEN = 15;

        private string ip;
        private bool zeroAllowed = false;

        public IpParam(string ip)
        {
            this.ip = ip;
        }

        public IpParam(string ip, bool zeroAllowed)
        {
            this.ip = ip;
            this.zeroAllowed = zeroAllowed;
        }

        /// <summary>
        /// Method that returns the object as a string
        /// </summary>
        public string toStr()
        {
            // Validation runs first, so a bad address throws here before any segment is touched.
            if (!isIpString(ip))
                throw new LANNELIXException.LANNELIXException(ERROR_CODE.EC_ERR_INVALID_PARAMETER.toInt(), string.Format("Parameter has not correct IP format. Parameter: {0}", ip));

            string value = "";
            if (!zeroAllowed)
            {
                string[] ipSegments = ip.Split('.');
                for (int i = 0; i < 4; i++)
                {
                    string ipSegment = ipSegments[i].Length <= 1 ? ipSegments[i] : ipSegments[i].TrimStart('0');
                    value += ipSegment.Length == 0 ? "0" : ipSegment;
                    value += i < 3 ? "." : "";
                }
            }
            else
                value = ip;

            // The result is right-padded with spaces to 15 characters. With allowNull false,
            // StringParam throws unless the padded text is exactly 15 characters long.
            return new StringParam(value, IP_STRING_LEN, false) { formatter = new RightPaddingFormatter(IP_STRING_LEN) }.toStr();
        }

        private bool isIpString(string ip)
        {
            if (!ip.Contains('.'))
                return false;
            var ipSegments = ip.Split(new[] { '.' });
            if (ipSegments.Length != 4)
                return false;
            if (zeroAllowed && ip.Length != IP_STRING_LEN)
                return false;

            bool isOK = true;
            int value;
            // All stops at the first segment that fails to parse or is 256 or more, and isOK stays
            // false from then on.
            ipSegments.All(o => isOK = int.TryParse(o, out value) && int.Parse(o) < 256 && isOK);
            return isOK;
        }
    }
}
