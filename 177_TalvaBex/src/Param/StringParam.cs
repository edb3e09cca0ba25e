using TalvaBex.Util;

namespace TalvaBex.Param
{
    /// <summary>
    /// Class that represents a string parameter.
    /// </summary>
    class StringParam : IParam
    {
        private string value;
        private int len;
        private bool allowNull;
        public IStringFormatter formatter { get; set; }

        /// <summary>
        /// Constructor that generates a StringParam.
        /// </summary>
        /// <param name="value">The string value.</param>
        /// <param name="len">Length that will occupy in the toStr method.</param>
        public StringParam(string value, int len, bool allowNull)
        {
            this.value = value;
            this.len = len;
            this.allowNull = allowNull;
            // Right padding with spaces is the default; callers may swap in another formatter
            // afterwards.
            formatter = new RightPaddingFormatter(len);
        }

        /// <summary>
        /// Method that returns the object as a string
        /// </summary>
        public string toStr()
        {
            // When allowNull is false, an empty string is rejected just like null.
            if (!allowNull && string.IsNullOrEmpty(value))
            {
                throw new LANNELIXException.LANNELIXException(ERROR_CODE.EC_ERR_INVALID_PARAMETER.toInt(), "String parameter is null or empty.");
            }

            // Too-long values are rejected and never cut short.
            if (getLenght() > len)
            {
                throw new LANNELIXException.LANNELIXException(ERROR_CODE.EC_ERR_INVALID_PARAMETER.toInt(), string.Format("MaxLength: {0} - Parameter: {1}", len, value));
            }
            string result = formatter.format(value);
            // The length check after formatting catches formatters that do not pad, such as
            // NullFormatter with a short value.
            if (!allowNull && result.Length != len)
                throw new LANNELIXException.LANNELIXException(ERROR_CODE.EC_ERR_INVALID_PARAMETER.toInt(), string.Format("ExpectedLength: {0} - Parameter: {1}", len, value));
            else return result;
        }

        /// <summary>
        /// Method that returns the lenght of the object.
        /// </summary>
        private int getLenght()
        {
            if (string.IsNullOrEmpty(value)) return 0;
            else return value.Length;
        }

    }
}
