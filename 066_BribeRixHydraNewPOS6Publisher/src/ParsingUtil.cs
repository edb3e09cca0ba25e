/*
 * Extracts values from text by plain string search, not by an XML parser, taking the text between
 * a left and a right delimiter. The attribute helpers use name=" and " as delimiters. For s = <a
 * id="7" id="9"/>, GetIntAttribute(s, "id") returns 7 and GetAllIntAttribute returns {7, 9}.
 * Not-found cases yield an empty string or an empty list, and integers that fail to parse become
 * Int32.MinValue.
 */
using System;
using System.Collections.Generic;

namespace BribeRix.Hydra.NewPOS6Publisher
{
    public static class ParsingUtil
    {
        public static String GetSubstring(String s, String delimeterLeft, String delimeterRight)
        {
            // Only the first occurrence of the left delimiter is considered; if the right
            // delimiter does not follow it, the result is empty even when a later pair would
            // match.
            int left = s.IndexOf(delimeterLeft);
            if (left == -1)
            {
                return String.Empty;
            }
            left += delimeterLeft.Length;
            int right = s.IndexOf(delimeterRight, left);
            if (right == -1)
            {
                return String.Empty;
            }
            return s.Substring(left, right - left);
        }

        public static String GetAttribute(String s, String name)
        {
            // The name is matched as a raw suffix, so looking up "id" also matches inside
            // userid="5" if that text comes first.
            String delimeterLeft = name + "=\"";
            String delimeterRight = "\"";
            return GetSubstring(s, delimeterLeft, delimeterRight);
        }

        public static String GetStringAttribute(String s, String name)
        {
            return GetAttribute(s, name);
        }

        public static int GetIntAttribute(String s, String name)
        {
            int value;
            if (!int.TryParse(GetAttribute(s, name), out value))
            {
                // Int32.MinValue marks both a missing attribute (the empty string fails to parse)
                // and a non-numeric one, so callers cannot tell them apart.
                value = Int32.MinValue;
            }
            return value;
        }

        public static List<String> GetAllSubstring(String s, String delimeterLeft, String delimeterRight)
        {
            int base_ = 0;
            int left = -1;
            int right = -1;
            List<String> substringList = new List<String>();
            // Each search restarts just after the previous right delimiter, so matches never
            // overlap; an unclosed final left delimiter ends the loop without adding a partial
            // value.
            while ((left = s.IndexOf(delimeterLeft, base_)) != -1)
            {
                left += delimeterLeft.Length;
                right = s.IndexOf(delimeterRight, left);
                if (right == -1)
                {
                    break;
                }
                substringList.Add(s.Substring(left, right - left));
                base_ = right + delimeterRight.Length;
            }
            return substringList;
        }

        public static List<String> GetAllAttribute(String s, String name)
        {
            String delimeterLeft = name + "=\"";
            String delimeterRight = "\"";
            return GetAllSubstring(s, delimeterLeft, delimeterRight);
        }

        public static String[] GetAllStringAttribute(String s, String name)
        {
            return GetAllAttribute(s, name).ToArray();
        }

        public static int[] GetAllIntAttribute(String s, String name)
        {
            List<String> stringAttributeList = GetAllAttribute(s, name);
            List<int> intAttributeList = new List<int>();
            foreach (String stringAttribute in stringAttributeList)
            {
                int intAttribute;
                if (!int.TryParse(stringAttribute, out intAttribute))
                {
                    // Failed entries stay in the array as Int32.MinValue, so positions line up
                    // with GetAllStringAttribute.
                    intAttribute = Int32.MinValue;
                }
                intAttributeList.Add(intAttribute);
            }
            return intAttributeList.ToArray();
        }
    }
}
