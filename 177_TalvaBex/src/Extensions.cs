/*
 * Extension helpers that convert the two error-code enums to int, classify int results against the
 * success, need-info and match codes, copy byte subranges and raise LANNELIXException for nonzero
 * results.
 */
using TalvaBex.LANNELIXException;
using System;

namespace TalvaBex
{
    public static class Extensions
    {
        public static int toInt(this ERROR_CODE code)
        {
            return (int)code;
        }
        public static int toInt(this ERROR_CODE_FCU code)
        {
            return (int)code;
        }
        public static bool isSuccess(this int error)
        {
            if (error == ERROR_CODE.ERR_LANNELIX_SUCCESS.toInt()) return true;
            return false;
        }
        public static bool isFailed(this int error)
        {
            return !isSuccess(error);
        }
        public static bool isNeedInfo(this int error)
        {
            return (error == ERROR_CODE.ERR_EFT_NEED_INFO.toInt());
        }
        #region byte array utils
        public static  byte[] SubArray(this byte[] source, int startIndex, int length)
        {
            var data = new byte[length];
            // Array.Copy throws when startIndex plus length runs past the end of source.
            Array.Copy(source, startIndex, data, 0, length);
            return data;
        }
        #endregion

        #region exception handling 

        public static void throwLANNELIXExceptionIfNotEqualsZero(this int error)
        {
            // Tests against a literal 0, not ERROR_CODE.ERR_LANNELIX_SUCCESS, so it agrees with
            // isSuccess only when that code is 0.
            if (error != 0)
                throw new LANNELIXException.LANNELIXException(error);
        }

        public static bool isMatchErr(this int error)
        {
            if (error == ERROR_CODE.ERR_LANNELIX_MATCH.toInt() )
                return true;
            return false;
        }
        #endregion
    }
}
