using System;
using System.Collections.Generic;

namespace ZaldeVio.Framework
{
    public static class EventHandlerExtensions
    {
        /// <summary>
        /// Calls every handler of the event, even when one throws, and returns the handlers that
        /// threw so that the caller can unsubscribe them. A null event calls nothing.
        /// </summary>
        public static IEnumerable<EventHandler<TEventArgs>> InvokeAll<TEventArgs>(this EventHandler<TEventArgs> handler, object sender, TEventArgs args)
        {
            var failed = new List<EventHandler<TEventArgs>>();
            if (handler == null)
            {
                return failed;
            }
            foreach (EventHandler<TEventArgs> single in handler.GetInvocationList())
            {
                try
                {
                    single(sender, args);
                }
                catch (Exception)
                {
                    failed.Add(single);
                }
            }
            return failed;
        }
    }
}
