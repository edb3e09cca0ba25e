using System;

namespace TalvaBex.Param
{
    /// <summary>
    /// Interface that defines the functionalities of a string Formatter. Strings may need to be formatted according to specifications, this functionality is added to the related classes.
    /// </summary>
    interface IStringFormatter
    {
        /// <summary>
        /// Method that is used to format the input string according to its own implementation.
        /// </summary>
        /// <param name="unFormatted">String that is not formated</param>
        /// <returns>Formatted string.</returns>
        string format(string unFormatted);
    }
    class RightPaddingFormatter : IStringFormatter
    {
        private int Length;
        public RightPaddingFormatter(int len)
        {
            Length = len;
        }
        public string format(string unFormatted)
        {
            // Null counts as empty and is padded with spaces to the full length; longer input is
            // left as it is, not cut.
            unFormatted = unFormatted ?? "";
            return unFormatted.PadRight(Length, ' ');
        }
    }
    class NullPaddingFormatter : IStringFormatter
    {
        private int Length;
        public NullPaddingFormatter(int len)
        {
            Length = len;
        }
        public string format(string unFormatted)
        {
            unFormatted = unFormatted ?? "";
            // Pads with '\0' characters in place of spaces, so the field is filled to its full
            // width.
            return unFormatted.PadRight(Length, '\0');
        }
    }
    class NullFormatter : IStringFormatter
    {
        public string format(string unFormatted)
        {
            // Returns the input unchanged, with null made empty, so any width check is left to
            // StringParam.
            return unFormatted ?? "";
        }
    }
}
