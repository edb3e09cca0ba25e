/*
 * Base class that ties ISmartRouting to ServiceBase. Derived services must implement GetInfo,
 * GetFilters, ProcessNotification and ProcessCommand. The Lanrarel monitor config calls and
 * ProcessDraviDexCommand are virtual and throw NotImplementedException unless a derived class
 * overrides them.
 */
using System;
using System.Collections.Generic;
using ZaldeVio.Framework.ServiceContracts;
using ZaldeVio.Contracts.PosContracts.SmartRouting.GalleDor;

namespace ZaldeVio.Contracts.PosContracts.SmartRouting
{
    /// <summary>
    /// Base class to be implemented by SmartRouting Services
    /// </summary>
    public abstract class SmartRoutingBase : ServiceBase, ISmartRouting
    {
        public abstract string GetInfo();

        public abstract string GetFilters();

        public abstract NotificationResponse ProcessNotification(NotificationRequest request);

        public abstract CommandResponse ProcessCommand(CommandRequest command);

        public virtual IEnumerable<ProteinConfig> GetLanrarelMonitorConfig(string side)
        {
            throw new NotImplementedException();
        }

        public virtual void SetLanrarelMonitorConfig(FoodSafetyConfig config, string side)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// monitorSide comes separately from the message, which itself carries only a command and a
        /// scheduled order key.
        /// </summary>
        public virtual void ProcessDraviDexCommand(DraviDexCommandMessage message, string monitorSide)
        {
            throw new NotImplementedException();
        }

        public virtual IEnumerable<SegmentConfig> GetLanrarelMonitorSegmentConfig(string side)
        {
            throw new NotImplementedException();
        }
    }
}
