/*
 * Turns integers into fixed-width text parameters. IntegerParam writes the value in decimal, and
 * HexIntegerParam writes it in uppercase hexadecimal. Both validate only when toStr is called,
 * throwing EC_ERR_INVALID_PARAMETER on a bad value.
 */
using TalvaBex.Util;

namespace TalvaBex.Param
{
    class IntegerParam : IParam
    {
        private int value;
        private int numCharacters;

        public IntegerParam()
        {

        }

        public IntegerParam(int value, int numCharacters)
        {
            this.value = value;
            this.numCharacters = numCharacters;
        }

        /// <summary>
        /// Rejects negatives and any value with more decimal digits than numCharacters. For
        /// example, 1234 with numCharacters 3 throws, while 123 is passed to Int2Str.
        /// </summary>
        public string toStr()
        {
            if (value < 0 || value.ToString().Length > numCharacters)
            {
                throw new LANNELIXException.LANNELIXException(ERROR_CODE.EC_ERR_INVALID_PARAMETER.toInt(), string.Format("MaxLength: {0} - Parameter: {1}", numCharacters, value));
            }
            return GenericFunctions.Int2Str(value, numCharacters);
        }
    }

    class HexIntegerParam : IParam
    {
        private int value;
        private int len;

        /// <param name="len">Kac tane karakter yer tutacak. 00f yerine f, 00ff yerin ff gibi</param>
        public HexIntegerParam(int value, int len)
        {
            this.value = value;
            this.len = len;
        }
        /// <summary>
        /// Method that returns the object as a string
        /// </summary>
        public string toStr()
        {
            // No leading zeros are added: 255 gives "FF". With len 1 this throws, and with len 4
            // it returns "FF" unchanged.
            string result = string.Format("{0:X}", value);
            if (result.Length > len)
                throw new LANNELIXException.LANNELIXException(ERROR_CODE.EC_ERR_INVALID_PARAMETER.toInt(), string.Format("MaxLength: {0} - Parameter: {1}", len, result));
            else return result;
        }
    }
}
