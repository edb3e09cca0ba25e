/*
 * Builds a test ORBMessage for a ready order: the public method fixes the monitor to "fc" and
 * hands the caller's order number, key, pickup flag and state to a private builder that fills the
 * message fields.
 */
using System;
using System.Linq;
using System.Text;
using Alridex.Messages;
using Alridex.Messages.ORB;

namespace Alridex.Test
{
    public class OrderReadySimulator
    {
        private static readonly Random rand = new Random();

        public static ORBMessage OrderReadyGetMessageSimulator(string orderNumber,string orderKey,bool pickup,string state)
        {
           // Splitting "fc" on '/' yields the one-element array {"fc"}, so the message names that
           // single monitor as both its own and the full set.
           return SendMessage(orderNumber, orderKey, "fc", "fc".Split('/'),pickup, state);
        }

        /// <summary>
        /// The orderState default applies only to direct calls, because the public entry always
        /// passes a state.
        /// </summary>
        private static ORBMessage SendMessage(string displayOrderNumber, string orderKey, string assemblyMonitorIdentifier, string[] allAssemblyMonitorIdentifiers,
            bool pickUpReady, string orderState = "1")
        {
            var concatMonitors = new StringBuilder();
            // Joins identifiers with ", ", so {"a","b"} gives "a, b".
            for (int i = 0; i < allAssemblyMonitorIdentifiers.Length; i++)
            {
                if (i > 0)
                {
                    concatMonitors.Append(", ");
                }
                concatMonitors.Append(allAssemblyMonitorIdentifiers[i]);
            }
             var msg = new ORBMessage();
                msg.DisplayOrderNumber = displayOrderNumber;
                msg.AssemblyMonitorIdentifier = assemblyMonitorIdentifier;
                msg.AllAssemblyMonitorIdentifiers = allAssemblyMonitorIdentifiers;
                msg.PickUpReady = pickUpReady;
                // Stamped from the local clock at build time.
                msg.SendTime = DateTime.Now;
                msg.OrderState = orderState;
                // OrderIdentifier reuses the display number.
                msg.OrderIdentifier = displayOrderNumber;
                msg.OrderKey = orderKey;
            return msg;
        }
    }
}
