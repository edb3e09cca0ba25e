using System;
using System.Collections.Generic;
using ZaldeVio.Contracts.TalvoNo.DraviDex;
using ZaldeVio.Contracts.TalvoNo.Config;
using ZaldeVio.Plugin.GalleDor.Controllers.AlertAcknowledge;
using ZaldeVio.Plugin.GalleDor.Controllers.SavePlatenStatus;
using ZaldeVio.Plugin.GalleDor.Model;

namespace ZaldeVio.Plugin.GalleDor
{
    /// <summary>
    /// Interface for GalleDorPlugin
    /// </summary>
    public interface IGalleDorPlugin
    {
        /// <summary>
        /// Starts cooking the protein identified by proteinKey on the platen given by platenKey.
        /// </summary>
        void StartProtein(string proteinKey, int platenKey);

        /// <summary>
        /// This overload starts several proteins on the same platen in one call.
        /// </summary>
        void StartProtein(string[] proteinKey, int platenKey);

        /// <summary>
        /// Returns this monitor's node name.
        /// </summary>
        string GetNodeName();

        /// <summary>
        /// Selects a protein
        /// </summary>
        void SelectProtein(string orderKey, string proteinKey);

        /// <summary>
        /// Sends update monitor side list to bds
        /// </summary>
        bool SendUpdateMonitorSideList(List<DraviDexSideUpdate> draviDexSideStates);

        /// <summary>
        /// Marks an alert as done; it needs the order key, the protein key, the alert id and the
        /// platen key.
        /// </summary>
        void AlertDone(string orderKey, string proteinKey, Guid alertId, int platenKey);

        /// <summary>
        /// Invalidate data to update the views.
        /// </summary>
        void Refresh();

        /// <summary>
        /// Invalidate grill panel data to update the view.
        /// </summary>
        void RefreshGrillPanel();

        /// <summary>
        /// Invalidate orders panel data to update the view.
        /// </summary>
        void RefreshOrdersPanel();

        /// <summary>
        /// Reload the Plugin Configuration.
        /// </summary>
        void RefreshConfig();

        /// <summary>
        /// Reload food safety configuration data to update the view
        /// </summary>
        void RefreshFoodSafety();

        /// <summary>
        /// Reload platen proteins assignment configuration data to update the view.
        /// </summary>
        void RefreshProteinAssignmentScreen();

        /// <summary>
        /// Reload manual protein panel view.
        /// </summary>
        void RefreshManualProteinPanel();

        /// <summary>
        /// Reload platen configuration data to update the view.
        /// </summary>
        void RefreshPlatenStatus();

        /// <summary>
        /// Saves the new platen configuration data to the internal dictionary
        /// </summary>
        void SavePlatenStatus(IEnumerable<PlatenStatusConfig> config);

        /// <summary>
        /// Reload the panel GalleDor information/
        /// </summary>
        void RefreshInfo();

        /// <summary>
        /// Toggle monitor mode
        /// </summary>
        void ToggleMode();

        /// <summary>
        /// Start protein manually
        /// </summary>
        /// <param name="cell">The cell.</param>
        void StartProteinManually(int cell);

        /// <summary>
        /// Serve protein with key: {orderKey}|{proteinKey}
        /// </summary>
        void ServeProtein(string proteinKey, int platenKey);

        /// <summary>
        /// Serve platen with order/protein keys: [{orderKey}|{proteinKey}]
        /// </summary>
        void ServePlaten(IEnumerable<string> proteinKeys, int platenKey);

        /// <summary>
        /// Adds a manual protein to a platen cell via ALRIDEXButton.
        /// </summary>
        /// <param name="proteinCode">The protein code from native app.</param>
        /// <param name="platenKey">The platen key from native app.</param>
        void AddManualProteinToPlaten(int proteinCode, int platenKey);

        /// <summary>
        /// Adds the manual protein.
        /// </summary>
        /// <param name="proteinCode">The protein code.</param>
        /// <param name="cell">The cell.</param>
        /// <param name="platenKey">The platen key.</param>
        void AddManualProtein(int proteinCode, int cell, int platenKey);

        /// <summary>
        /// Save the protein configuration
        /// </summary>
        void SaveProteinConfig(IEnumerable<FoodSafetyConfig> config);

        /// <summary>
        /// Stop protein using array of full protein key like orderKey|proteinKey e.g [123|1ways,122|1ready]
        /// </summary>
        void StopProteins(string[] proteinKeys);

        /// <summary>
        /// Stop protein using the full protein key like orderKey|proteinKey e.g 123|1ways
        /// </summary>
        void StopProtein(string proteinKey);

        /// <summary>
        /// Reset protein using the full protein key like orderKey|proteinKey e.g 123|1ways 
        /// </summary>
        void ResetProtein(string proteinKey, int platenKey);

        /// <summary>
        /// Reset protein using array of full protein key like orderKey|proteinKey e.g [123|1ways,122|1ready]
        /// </summary>
        void ResetProteins(string[] proteinKeys, int platenKey);

        /// <summary>
        /// Cancel and stop platen
        /// </summary>
        void CancelAndStopPlaten(int platenKey, string[] proteinKeys);

        /// <summary>
        /// Cancel protein
        /// </summary>
        /// <param name="proteinKey">Full protein key like orderKey|proteinKey e.g 123|1ways</param>
        void CancelProtein(string proteinKey);

        /// <summary>
        /// Cancel proteins
        /// </summary>
        /// <param name="proteinKeys">Array of full protein key like orderKey|proteinKey e.g [123|1ways,122|1ready]</param>
        void CancelProteins(string[] proteinKeys);

        /// <summary>
        /// Closes the failover.
        /// </summary>
        void CloseFailover();

        /// <summary>
        /// Call this method to acknowledge an alert
        /// </summary>
        void AlertAcknowledge(AlertAck[] alertsAcks);

        /// <summary>
        /// Method used to save the protein assignments that will be in the platens.
        /// </summary>
        /// <param name="newProteinAssignments">The new protein assignments for the platens.</param>
        void SaveProteinAssignments(IEnumerable<PlatenProteinAssignmentModel> newProteinAssignments);

        /// <summary>
        /// Method used to restore the default protein assignments for the platens.
        /// </summary>
        void RestoreProteinAssignments();
    }
}
