/*
 * Tracks monitors and platens per side. It sets and removes the monitor side of proteins, applies
 * monitor list updates and platen status refreshes from messages, and exposes segment and platen
 * config, monitor state and the monitors. OnStart and OnStop bracket its use.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.TalvoNo.DraviDex;
using ZaldeVio.Contracts.TalvoNo.Messages;
using ZaldeVio.Plugin.SmartRouting.Model;
using ZaldeVio.Plugin.SmartRouting.Model.Order;

namespace ZaldeVio.Plugin.SmartRouting.Helpers
{
    public interface IMonitorRoutingHelper
    {
        void OnStart();
        void OnStop();
        void SetProteinsMonitorSide(List<Protein> proteins);
        IEnumerable<Contracts.TalvoNo.Config.SegmentConfig> GetLanrarelMonitorSegmentConfig(string side);
        IEnumerable<Contracts.TalvoNo.Config.PlatenConfig> GetPlatenConfig(string side);
        void RemoveMonitorSideToProtein(Protein protein);
        void RemoveProteinsFromOrders(List<OrderModel> orders);
        void UpdateMonitorList(UpdateMonitorListMessage message);
        MonitorState GetMonitorState(string monitorSide);
        IEnumerable<Monitor> GetGalleDor();
        void RefreshPlatenStatus(RefreshPlatenStatusMessage message);
        /// <summary>
        /// Maps string keys to platen keys for proteins already placed.
        /// </summary>
        void SetPlatenKeysOfPlacedProteins(Dictionary<string, int> proteinPlatenKeyDictionary);
        void ChangeProteinAssignmentOfPlaten(string side, int platenKey, bool isClamshellMode, List<string> newAssignment);
    }
}
