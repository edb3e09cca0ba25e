/*
 * Extension methods that read an int as a status code, where zero means success and any other
 * value means failure, raised as ActionException by throwActionExceptionIfNotEqualsZero.
 */
using TalvaBex;
using JaltaNex;
using JaltaNex.Action;

namespace ActionLib {
    public static class ActionLibExtensions {
        public static void throwActionExceptionIfNotEqualsZero(this int value) {
            if (value != 0)
                throw new ActionException(value);
        }

        public static bool failed(this int value) {
            return value != 0;
        }

        public static bool succeed(this int value) {
            return value == 0;
        }
    }
}
