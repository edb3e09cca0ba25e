/*
 * Reads named parameters from incoming command XML and converts them, turning every failure into
 * an exception that the handlers catch.
 */
using System;
using System.Xml.Linq;
using System.Xml.XPath;

namespace ZaldeVio.Extension.Np6Integrator.OperatorStatistics.Util
{
    internal class MessageConstants
    {
        public const string EXPECTED_DATE_FORMAT = "yyyyMMdd";
    }

    public static class MessageExtensions
    {
        public static string GetAttributeValue(this XElement message, string attributeName)
        {
            try
            {
                // Expects <Parameters><Parameter name="X" value="..."/></Parameters>. A missing
                // element or attribute yields a null along the chain, and the catch rethrows any
                // such failure as an ArgumentException naming the parameter.
                return message.Element("Parameters").XPathSelectElement(string.Format("Parameter[@name='{0}']", attributeName)).Attribute("value").Value;
            }
            catch
            {
                throw new ArgumentException(string.Format("Missing or invalid attribute '{0}'.", attributeName));
            }
        }

        public static System.DateTime ParseToDateTime(this string value, string name)
        {
            // Only exactly eight digits in year-month-day order pass, and AssumeLocal marks the
            // result as local time.
            if (DateTime.TryParseExact(value, MessageConstants.EXPECTED_DATE_FORMAT, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out DateTime date))
            {
                return date;
            }

            throw new System.InvalidCastException(string.Format("Bad data for attribute '{0}'. The value '{1}' is not a valid date. Expected format: {2}", name, value, MessageConstants.EXPECTED_DATE_FORMAT));
        }

        public static int ParseToInt(this string value, string name)
        {
            // Allows a sign and surrounding whitespace, so " -4" parses. Values beyond the Int32
            // range, such as "3000000000", fail and throw.
            if (int.TryParse(value, out int intValue))
            {
                return intValue;
            }

            throw new InvalidCastException(string.Format("Bad data for attribute '{0}'. The value '{1}' is not a valid integer.", name, value));
        }
    }
}
