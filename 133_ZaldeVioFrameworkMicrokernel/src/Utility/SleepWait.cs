/*
 * Polls a condition until it returns true or the retries run out.
 */
using System;
using System.Threading;

namespace ZaldeVio.Framework.Microkernel.Utility
{
    public class SleepWait
    {
        public static bool WaitUntil(Func<bool> function, int retries = 300, int interval = 10)
        {
            return WaitUntil(function, retries, TimeSpan.FromMilliseconds(interval));
        }
        public static bool WaitUntil(Func<bool> function, int retries, TimeSpan interval)
        {
            // The condition runs retries + 1 times, with no sleep after the last two calls; for
            // example, 3 gives 4 calls and 2 sleeps, and a negative count gives none.
            while (retries-- >= 0)
            {
                if (function())
                    return true;

                if (retries > 0)
                    Thread.Sleep(interval);
            }

            return false;
        }
    }
}
