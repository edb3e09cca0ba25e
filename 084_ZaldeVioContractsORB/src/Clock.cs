/*
 * Now calls the reassignable DateNow delegate, which defaults to SystemClock.Instance.Now;
 * replacing DateNow changes the time every Clock.Now caller sees.
 */
using System;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.ORB
{
    public static class Clock
    {
        public static DateTime Now
        {
            get { return DateNow(); }
        }

        public static Func<DateTime> DateNow = Func;

        private static DateTime Func() {
            return SystemClock.Instance.Now;
        }
    }
}
