/*
 * Static parameter checks that log the reason with LogWrapper and return false, instead of
 * throwing. They cover integer digit counts and ranges, string lengths, the banned substring, a
 * compact date format, and logo image dimensions. Each method stands alone and keeps no state.
 */
using System;
using System.Drawing;
using System.Globalization;
using TalvaBex.Log;

namespace TalvaBex
{
    internal class ParamValidator
    {
        private const int MAX_LOGO_WIDTH = 576;
        private const int MAX_LOGO_HEIGHT = 512;

        private static string[] bannedWords = { "[BARCODE]" };

        /// <summary>
        /// The digit count comes from ToString, so a minus sign counts too. For example, -12 has
        /// length 3 and fails when size is 2.
        /// </summary>
        internal static bool checkInt(int param, int size, bool isPositive)
        {
            if (isPositive && param < 0)
            {
                LogWrapper.logError("Supplied paramater should be positive[ " + param + " ]");
                return false;
            }
            if (param.ToString().Length > size)
            {
                LogWrapper.logError("Supplied paramater size should be " + size + " [ " + param + " ]");
                return false;
            }
            return true;
        }

        internal static bool checkStr(string param, int size, bool checkNull, string paramName = "")
        {
            if (checkNull && param == null)
            {
                LogWrapper.logError("Supplied param must be not null[ " + paramName + " ]");
                return false;
            }
            if (param != null)
            {
                // Without checkNull, null passes whatever size is given; only a non-null string
                // longer than size fails.
                if (param.Length > size)
                {
                    LogWrapper.logError("Supplied param is too large for a string param size should be maximum " + size + " [ " + param + " ] ");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A null string passes. Otherwise the string fails if it contains any entry of bannedWords
        /// anywhere, for example "abc[BARCODE]x".
        /// </summary>
        internal static bool checkAllowedStr(string param)
        {
            if (param != null)
            {
                if (containsBannedWords(param))
                {
                    LogWrapper.logError("Supplied param contains a banned word :  [ " + param + " ] ");
                    return false;
                }
            }
            return true;
        }

        private static bool containsBannedWords(string param)
        {
            foreach (string bannedWord in bannedWords)
            {
                if (!param.Contains(bannedWord))
                    continue;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Both bounds are inclusive: with bounds 1 and 5, both 1 and 5 pass.
        /// </summary>
        internal static bool checkIntRanged(int param, int lowerBound, int upperBound)
        {
            bool result = (param >= lowerBound && param <= upperBound);
            if (!result)
            {
                LogWrapper.logError("Supplied parameter should be between " + lowerBound + " and " + upperBound);
            }
            return result;
        }

        /// <summary>
        /// Stops at the first value outside the bounds, so only that value is logged. An empty vals
        /// array returns true.
        /// </summary>
        internal static bool checkIntRanged(int lowerBound, int upperBound, params int[] vals)
        {
            foreach (int val in vals)
            {
                if (!checkIntRanged(val, lowerBound, upperBound))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Requires an exact length and logs nothing. For example, "AB" passes with paramLength 2
        /// and fails with 3.
        /// </summary>
        internal static bool checkNonNullLen(string strParam, int paramLength)
        {
            if (strParam == null)
                return false;
            if (strParam.Length != paramLength)
                return false;
            return true;
        }

        /// <summary>
        /// The input must be exactly eight digits, in year, month, day order. An impossible month
        /// or day, or a null input, causes ParseExact to throw, and that throw is turned into
        /// false.
        /// </summary>
        internal static bool checkDate(string input)
        {
            try
            {
                DateTime.ParseExact(input, "yyyyMMdd", CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The image is accepted up to 576 by 512 pixels inclusive. A missing or unreadable file
        /// throws inside the try, so it returns false. The using block disposes the loaded image on
        /// both paths.
        /// </summary>
        internal static bool checkLogoFile(string filePath)
        {
            try
            {
                using (Image image = Image.FromFile(filePath))
                {
                    if (image.Width > MAX_LOGO_WIDTH || image.Height > MAX_LOGO_HEIGHT)
                        return false;

                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
