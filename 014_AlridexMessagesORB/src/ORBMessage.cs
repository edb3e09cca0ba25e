/*
 * Carries one order message as a serializable data object: order, register and assembly monitor
 * identifiers, plus display and status fields, all held as plain settable properties. ToString
 * summarizes only the identifiers.
 */
namespace Alridex.Messages.ORB {
    using System;

    [Serializable]
    public class ORBMessage {

        /// <summary>
        /// Leaves every property at its default, so a serializer can create the object first and
        /// fill the properties afterwards.
        /// </summary>
        public ORBMessage() {

        }

        /// <summary>
        /// Wraps the single monitor identifier in a one-element array, so the full list always
        /// holds at least that monitor when this overload is used.
        /// </summary>
        public ORBMessage(string orderNumber, string registerNumber, string assemblyMonitorIdentifier) :
            this(orderNumber, registerNumber, assemblyMonitorIdentifier, new string[] { assemblyMonitorIdentifier }) {
        }
        public ORBMessage(string orderNumber, string registerNumber, string assemblyMonitorIdentifier, string[] allAssemblyMonitorIdentifiers) {
            this.OrderIdentifier = orderNumber;
            this.RegisterIdentifier = registerNumber;
            this.AssemblyMonitorIdentifier = assemblyMonitorIdentifier;
            // The array reference is stored as given, and a null array is accepted.
            this.AllAssemblyMonitorIdentifiers = allAssemblyMonitorIdentifiers;
        }

        public string OrderIdentifier {
            get; set;
        }
        public string OrderKey {
            get;
            set;
        }

        public string AutoBumped {
            get;
            set;
        }
        
        public string ServedTime {
            get;
            set;
        }
        
        public string RegisterIdentifier {
            get; set;
        }
        
        public string AssemblyMonitorIdentifier {
            get;set;
        }

        public string[] AllAssemblyMonitorIdentifiers {
            get; set;
        }
        public bool PickUpReady {
            get; set;
        }
        public DateTime SendTime {
            get; set;
        }
        public string DisplayOrderNumber {
            get; set;
        }

        public string OrderState {
            get; set;
        }

        public string DisplayOnOrb {
            get; set;
        }

        public string TableServiceMode {
            get; set;
        }

        public int SaleType {
            get; set;
        }

        public bool IsDeliveryEarly {
            get; set;
        }

        public bool IsLanrarelOrder {
            get; set;
        }

        /// <summary>
        /// A null list prints as empty, and identifiers "A" and "B" print as "AllAMIDs: A,B".
        /// </summary>
        public override string ToString() {
            return string.Format("OrderID: {0}, RegisterID: {1}, AMID: {2}, AllAMIDs: {3}", OrderIdentifier, RegisterIdentifier, AssemblyMonitorIdentifier, string.Join(",", AllAssemblyMonitorIdentifiers ?? new string[0]));
        }
    }
}
