/*
 * Stores smart-routing state. It keeps food-safety changes per side and platen key, both as a
 * whole config and per protein code, with get, set and remove. It also keeps the current business
 * day and the monitor state per side, and has a generic ResetChanges.
 */
using System;
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.TalvoNo.Config;
using ZaldeVio.Contracts.TalvoNo.DraviDex;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.SmartRouting.Persistence
{
    public interface ISmartRoutingPersistence
    {
        ChangedFoodSafetyConfig GetLanrarelFoodSafetyConfig(string side, int platenKey);
        ChangedFoodSafetyProtein GetLanrarelFoodSafetyProteinConfig(string side, int platenKey, int proteinCode);
        void SetLanrarelFoodSafetyProteinConfig(string side, int platenKey, ChangedFoodSafetyProtein changedProtein);
        void RemoveLanrarelFoodSafetyProteinConfig(string side, int platenKey, int proteinCode);
        /// <summary>
        /// The type argument chooses which kind of stored change is reset.
        /// </summary>
        void ResetChanges<T>();
        DateTime GetCurrentBusinessDay();
        void SetCurrentBusinessDay(DateTime currentBusinessDay);
        MonitorState GetMonitorSideState(string side);
        void SetMonitorSideState(string side, MonitorState state);
    }
}
