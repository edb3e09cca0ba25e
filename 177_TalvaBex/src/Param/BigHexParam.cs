namespace TalvaBex.Param
{
    class BigHexParam
    {
        private static char[] bigHexArray = { 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z' };
        private char _value;

        /// <summary>
        /// Accepts 10 to 35 and maps them to 'A' to 'Z', so 10 gives 'A' and 35 gives 'Z'.
        /// </summary>
        public BigHexParam(int value)
        {
            if (value < 10 || value > 35)
            {
                // Out-of-range values leave _value as the default char '\0'.
                return;
            }
            _value = bigHexArray[value - 10];
        }

        public char toChar()
        {
            return _value;
        }

        /// <summary>
        /// Method that indicates that what is the maximum int value that this class can handle.
        /// </summary>
        public static int getMaxSize()
        {
            // Gives 36, one above the highest value accepted.
            return bigHexArray.Length + 10;
        }
    }
}
