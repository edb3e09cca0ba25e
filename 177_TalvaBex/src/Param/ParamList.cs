/*
 * Builds a command payload from an ordered list of parameters. Each add method stores an IParam
 * without checking it. getMsg later concatenates every parameter's toStr in insertion order, so
 * any invalid value throws only at that point. getMsgAsByteArray encodes that text with the
 * configured encoding.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TalvaBex.FCUConfig;

namespace TalvaBex.Param
{
    class ParamList
    {
        private List<IParam> paramaters = new List<IParam>();

        public ParamList()
        {
        }

        internal void addInt(int amount, int numCharacters)
        {
            paramaters.Add(new IntegerParam(amount, numCharacters));
        }

        internal string getMsg()
        {
            StringBuilder returnMsg = new StringBuilder();
            for (int i = 0; i < paramaters.Count; i++)
            {
                returnMsg.Append(paramaters[i].toStr());
            }
            return returnMsg.ToString();
        }

        internal byte[] getMsgAsByteArray()
        {
            return Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(getMsg());
        }

        internal void addBoolean(bool val)
        {
            paramaters.Add(new BooleanParam(val));
        }

        internal void addIp(string ip)
        {
            paramaters.Add(new IpParam(ip));
        }

        internal void addZeroAllowedIp(string ip)
        {
            paramaters.Add(new IpParam(ip, true));
        }

        /// <summary>
        /// Example: 12 becomes the single letter 'C', and 5 becomes the one-digit integer "5".
        /// </summary>
        internal void addIntBigHex(int val)
        {
            // 0 to 9 become one digit and 10 to 35 become one letter; values of 36 and above
            // become '\0', which is then rejected here.
            if (val > 9)
            {
                char c = new BigHexParam(val).toChar();
                if (c == '\0')
                    throw new ArgumentOutOfRangeException("val");
                addChar(c);
            }
            else
                addInt(val, 1);
        }

        internal void addIntHex(int val, int len)
        {
            paramaters.Add(new HexIntegerParam(val, len));
        }

        /// <summary>
        /// StringParam's default formatter right-pads the value with spaces to len characters.
        /// </summary>
        internal void addStringRigthPadded(string param, int len, bool allowNull)
        {
            paramaters.Add(new StringParam(param, len, allowNull));
        }

        /// <summary>
        /// NullFormatter adds no padding. When allowNull is false, any value shorter than len fails
        /// StringParam's exact-length check.
        /// </summary>
        internal void addStringNoPadded(string value, int len, bool allowNull)
        {
            StringParam sp = new StringParam(value, len, allowNull);
            sp.formatter = new NullFormatter();
            paramaters.Add(sp);
        }

        /// <summary>
        /// Pads with '\0' up to len. Because allowNull is true, a null or empty value is accepted
        /// and the exact-length check is skipped.
        /// </summary>
        internal void addStringNullPadded(string value, int len)
        {
            StringParam sp = new StringParam(value, len, true);
            sp.formatter = new NullPaddingFormatter(len);
            paramaters.Add(sp);
        }

        internal void addChar(char c)
        {
            StringParam sp = new StringParam(c.ToString(), 1, false);
            paramaters.Add(sp);
        }

        /// <summary>
        /// A null or empty value becomes an empty zero-length field. Any other value gets a length
        /// equal to its own, so it is written unchanged.
        /// </summary>
        internal void addStringNoPadded(string value, bool allowNull)
        {
            if (string.IsNullOrEmpty(value))
                paramaters.Add(new StringParam("", 0, true));
            else
                paramaters.Add(new StringParam(value, value.Length, false));
        }
    }
}
