/*
 * Implements the v2000 order ready message: the same members as the v1000 class plus OrderState.
 * Its constructors set only the identifiers, so OrderState, PickUpReady, SendTime and
 * DisplayOrderNumber start as null, false, default DateTime and null until a caller sets them.
 */
using System;
using System.Xml.Serialization;
using BribeRix.Hydra.ORB.Messages.v2000;

namespace BribeRix.Hydra.ORB.Messages.v2000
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
        /// A single identifier A becomes the one-element array {A} before the full constructor
        /// runs.
        /// </summary>
        public ORBMessage(string orderNumber, string registerNumber, string assemblyMonitorIdentifier)
            : this(orderNumber, registerNumber, assemblyMonitorIdentifier, new []{assemblyMonitorIdentifier})
        {
        }

        /// <summary>
        /// The array reference is kept as passed, so the caller's later changes to it appear here.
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
        public string OrderState { get; set; }

        #endregion

        /// <summary>
        /// OrderState and the other caller-set fields are left out. With 12, 3, A and {A, B} this
        /// gives OrderID: 12, RegisterID: 3, AMID: A, AllAMIDs: A,B.
        /// </summary>
        public override string ToString()
        {
            return String.Format("OrderID: {0}, RegisterID: {1}, AMID: {2}, AllAMIDs: {3}", this.OrderIdentifier, this.RegisterIdentifier, this.AssemblyMonitorIdentifier, string.Join(",", this.AllAssemblyMonitorIdentifiers));
        }
    }
}
