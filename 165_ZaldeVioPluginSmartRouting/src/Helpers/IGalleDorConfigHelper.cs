/*
 * Reads protein cooking configuration per monitor side and platen key, and records food-safety
 * changes either for one platen or for a whole monitor side. OnStart and OnStop bracket its use,
 * and ResetChanges discards the recorded changes. Configs can also be fetched grouped by platen
 * key for a side.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.TalvoNo.Config;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.SmartRouting.Persistence;

namespace ZaldeVio.Plugin.SmartRouting.Helpers
{
    public interface IGalleDorConfigHelper
    {
        IEnumerable<ProteinConfig> GetLanrarelMonitorConfig(string side, int platenKey);
        void SetChangedFoodSafetyOfPlaten(ChangedFoodSafetyConfig config, string side, int platenKey);
        /// <summary>
        /// The dictionary keys play the role of the platenKey that SetChangedFoodSafetyOfPlaten
        /// takes.
        /// </summary>
        void SetChangedFoodSafetiesOfMonitor(Dictionary<int, ChangedFoodSafetyConfig> configs, string side);
        void ResetChanges();
        void OnStart();
        void OnStop();
        ProteinConfig GetLowestTimeProteinConfiguration(string side, int proteinCode, string proteinType);
        Dictionary<int, List<ProteinConfig>> GetAllProteinConfigsByMonitor(string side);
        Dictionary<string, bool> GetProteinTypesAndMethods();
    }
}
