/*
 * Pulls values out of raw text by plain string search instead of a parser: a value is whatever
 * lies between a left delimiter and the next right delimiter after it. The attribute helpers build
 * the left delimiter as name=" and use a double quote on the right. They return either the first
 * match or every match in order, and the int variants map unparsable text to int.MinValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BribeRix.Hydra.NewPOS6Publisher
{
    public static class ParsingUtil
    {
        /// <summary>
        /// Returns string.Empty when either delimiter is missing, so an empty value and an absent
        /// one look the same. The right search starts after the left delimiter, e.g. s = a[bc]d
        /// with [ and ] gives bc.
        /// </summary>
        public static string GetSubstring(string s, string delimeterLeft, string delimeterRight)
        {
            int leftPos = s.IndexOf(delimeterLeft);
            if (leftPos == -1) { return string.Empty; }
            leftPos = leftPos + delimeterLeft.Length;
            int rightPos = s.IndexOf(delimeterRight, leftPos);
            if (rightPos == -1) { return string.Empty; }
            return s.Substring(leftPos, rightPos - leftPos);
        }

        /// <summary>
        /// Only double-quoted values are found, and the first place the text name=" appears wins,
        /// e.g. &lt;x id="42"/&gt; with name id gives 42.
        /// </summary>
        public static string GetAttribute(string s, string name)
        {
            string delimeterLeft = name + "=\"";
            string delimeterRight = "\"";
            return GetSubstring(s, delimeterLeft, delimeterRight);
        }

        public static string GetStringAttribute(string s, string name)
        {
            return GetAttribute(s, name);
        }

        /// <summary>
        /// A missing attribute yields string.Empty, which fails TryParse, so missing and
        /// non-numeric values both give int.MinValue.
        /// </summary>
        public static int GetIntAttribute(string s, string name)
        {
            int value;
            if (!int.TryParse(GetAttribute(s, name), out value)) 
            {
                value = int.MinValue;
            }
            return value;
        }

        public static List<string> GetAllSubstring(string s, string delimeterLeft, string delimeterRight)
        {
            const int NONE_FOUND = -1;
            int searchPos = 0;
            int leftPos = NONE_FOUND;
            int rightPos = NONE_FOUND;
            List<string> result = new List<string>();
            while ((leftPos = s.IndexOf(delimeterLeft, searchPos)) != NONE_FOUND)
            {
                leftPos = leftPos + delimeterLeft.Length;
                rightPos = s.IndexOf(delimeterRight, leftPos);
                if (rightPos == NONE_FOUND) { break; }
                result.Add(s.Substring(leftPos, rightPos - leftPos));
                // Resuming after the right delimiter keeps matches from overlapping, e.g. x="1"
                // x="2" with name x gives 1, then 2. A left delimiter with no closing one ends the
                // loop.
                searchPos = rightPos + delimeterRight.Length;
            }
            return result;
        }

        public static List<string> GetAllAttribute(string s, string name)
        {
            string delimeterLeft = name + "=\"";
            string delimeterRight = "\"";
            return GetAllSubstring(s, delimeterLeft, delimeterRight);
        }

        public static string[] GetAllStringAttribute(string s, string name)
        {
            return GetAllAttribute(s, name).ToArray();
        }

        /// <summary>
        /// Unparsable entries become int.MinValue in place, so the result has one entry per match,
        /// in the same order.
        /// </summary>
        public static int[] GetAllIntAttribute(string s, string name)
        {
            List<string> strings = GetAllAttribute(s, name);
            List<int> values = new List<int>();
            foreach (string stringValue in strings)
            {
                int intValue;
                if (!int.TryParse(stringValue, out intValue))
                {
                    intValue = int.MinValue;
                }
                values.Add(intValue);
            }
            return values.ToArray();
        }
    }
}
