/*
 * Implements the v1000 order ready message as a serializable class. Its constructors fill only the
 * order, register and assembly monitor identifiers, so PickUpReady, SendTime and
 * DisplayOrderNumber stay false, default DateTime and null until a caller sets them. ToString
 * summarises the identifiers alone.
 */
using System;
using System.Xml.Serialization;
using BribeRix.Hydra.ORB.Messages.v1000;

namespace BribeRix.Hydra.ORB.Messages.v1000
{
    [Serializable]
    public class ORBMessage : IOrderReadyMessage
    {
        #region Constructors

        public ORBMessage()
        {
            // required for serialization
        }

        /// <summary>
        /// Wraps the single identifier in a one-element array, so an identifier A gives
        /// AllAssemblyMonitorIdentifiers {A}.
        /// </summary>
        public ORBMessage(string orderNumber, string registerNumber, string assemblyMonitorIdentifier)
            : this(orderNumber, registerNumber, assemblyMonitorIdentifier, new []{assemblyMonitorIdentifier})
        {
        }

        /// <summary>
        /// The array reference is stored as passed, so later changes the caller makes to that array
        /// show through this message.
        /// </summary>
        public ORBMessage(string orderNumber, string registerNumber, string assemblyMonitorIdentifier, string[] allAssemblyMonitorIdentifiers)
        {
            this.OrderIdentifier = orderNumber;
            this.RegisterIdentifier = registerNumber;
            this.AssemblyMonitorIdentifier = assemblyMonitorIdentifier;
            this.AllAssemblyMonitorIdentifiers = allAssemblyMonitorIdentifiers;
        }

        #endregion

        #region IOrderReadyMessage Members

        public string OrderIdentifier { get; set; }
        public string RegisterIdentifier { get; set; }
        public string AssemblyMonitorIdentifier { get; set; }
        public string[] AllAssemblyMonitorIdentifiers { get; set; }
        public bool PickUpReady { get; set; }
        public DateTime SendTime { get; set; }
        public string DisplayOrderNumber { get; set; }

        #endregion

        /// <summary>
        /// Joins all monitor identifiers with commas. With 12, 3, A and {A, B} the result is
        /// OrderID: 12, RegisterID: 3, AMID: A, AllAMIDs: A,B.
        /// </summary>
        public override string ToString()
        {
            return String.Format("OrderID: {0}, RegisterID: {1}, AMID: {2}, AllAMIDs: {3}", this.OrderIdentifier, this.RegisterIdentifier, this.AssemblyMonitorIdentifier, string.Join(",", this.AllAssemblyMonitorIdentifiers));
        }
    }
}
