/*
 * Measures wall-clock milliseconds since construction or the last reset(), using DateTime.Now.
 * csHeader and csLine use it for their reply timeouts.
 */
using System;


namespace LorbeTec
{
   class Timer
    {


        public Timer()
        {
            reset();
        }

        public long elapsed()
        {
            span = DateTime.Now.Subtract(time);
            return (long)span.TotalMilliseconds;
        }

        public void reset()
        {
            time = DateTime.Now;

        }

        DateTime time = DateTime.Now;
        TimeSpan span;

    }
}
