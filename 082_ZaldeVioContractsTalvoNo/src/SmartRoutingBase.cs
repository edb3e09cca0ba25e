/*
 * Abstract service base for smart routing that holds no logic of its own; each member it declares
 * is abstract, so a concrete service must supply notification handling, the before-route hook,
 * grill command handling, and per-side reads and updates of segment, protein, platen and
 * food-safety configuration.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.TalvoNo.DraviDex;
using ZaldeVio.Contracts.TalvoNo.Notification;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.TalvoNo
{
    public abstract class SmartRoutingBase : ServiceBase, ISmartRouting
    {
        public abstract NotificationResponse ProcessNotification();

        /// <summary>
        /// Works on the typed request and response; the XML shapes in the Legacy namespace are
        /// separate classes, and nothing here converts between them.
        /// </summary>
        public abstract BeforeRouteHookResponse BeforeRoute(BeforeRouteHookRequest request);

        /// <summary>
        /// The food-safety setters differ in scope: this one covers a whole side, the next covers
        /// one platen key, and SetChangedFoodSafetiesByMonitor takes a map of configs keyed by
        /// integer.
        /// </summary>
        public abstract void SetLanrarelMonitorConfig(Config.ChangedFoodSafetyConfig config, string side);

        public abstract void SetChangedFoodSafetyByMonitor(Config.ChangedFoodSafetyConfig config, string side, int platenKey);

        public abstract void ProcessDraviDexCommand(DraviDexCommandMessage message, string monitorSide);

        public abstract IEnumerable<Config.SegmentConfig> GetLanrarelMonitorSegmentConfig(string side);

        public abstract IEnumerable<Config.ProteinConfig> GetLanrarelMonitorConfig(string side);

        public abstract IEnumerable<Config.ProteinConfig> GetLanrarelMonitorProteinConfig(string side, int platenKey);

        public abstract Dictionary<int, List<Config.ProteinConfig>> GetAllProteinConfigsByMonitor(string side);

        public abstract IEnumerable<Config.PlatenConfig> GetLanrarelMonitorPlatenConfig(string side);

        public abstract void SetChangedFoodSafetiesByMonitor(Dictionary<int, Config.ChangedFoodSafetyConfig> config, string side);

        public abstract void SetPlatenKeysOfPlacedProteins(Dictionary<string, int> proteinPlatenKeyDictionary);

        public abstract Dictionary<string, bool> GetProteinTypeAndMethodDictionary();

        /// <summary>
        /// The clamshell flag is passed in together with the new assignment list.
        /// </summary>
        public abstract void ChangeProteinAssignmentOfPlaten(string side, int platenKey, bool isClamshellMode, List<string> newAssignment);
    }
}
