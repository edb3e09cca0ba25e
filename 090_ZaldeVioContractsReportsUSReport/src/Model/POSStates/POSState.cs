/*
 * Normalises one POS element's raw attributes for display.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.POSStates {
    /// <summary>
    /// Información correspondiente al estado de un POS.
    /// </summary>
    public sealed class PosState {

        public PosState(string station, string state, string version, string package) {
            Station = station;
			// Any state other than Detached, including Unknown, is shown as Active.
			State = state == "Detached" ? "Detached" : "Active" ;
			Version = GetVersion(state, version);
			Package = state == "Unknown" ? "------" : package;
        }

        /// <summary>
        ///     POS
        /// </summary>
        public string Station { get; }
        public string State { get; }

        /// <summary>
        ///     Build
        /// </summary>
        public string Version { get; }
        public string Package { get; }
                
        /// <summary>
        /// Unknown gives dashes. Otherwise the text from the last B onward is kept, so 1.4B217
        /// gives B217, and a version without a B is returned whole.
        /// </summary>
        private static string GetVersion(string state, string version) =>
            state == "Unknown" ? "------" : version.LastIndexOf("B") == -1 ? version : version.Substring(version.LastIndexOf("B"));

    }
}
