/*
 * Reads and writes SmartRouting state through the imported IPersistence store, opening a
 * short-lived session for each call and saving writes before that session closes. Protein
 * food-safety settings are keyed as ProteinConfig/{side}/{platenKey}/{productCode}, so one prefix
 * load returns every protein for a side and platen. The business day and each monitor side's state
 * are single documents with fixed or side-based ids.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.TalvoNo.DraviDex;
using ZaldeVio.Contracts.TalvoNo.Config;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Model;
using ZaldeVio.Plugin.SmartRouting.Wrappers;

namespace ZaldeVio.Plugin.SmartRouting.Persistence
{
    [Export(typeof (ISmartRoutingPersistence))]
    public class SmartRoutingPersistence : ISmartRoutingPersistence
    {
        [Import]
        internal IPersistence Persistence { get; set; }

        /// <summary>
        /// Loads every protein document under the side and platen prefix and indexes it by
        /// ProductCode; an empty result gives a config with an empty dictionary.
        /// </summary>
        public ChangedFoodSafetyConfig GetLanrarelFoodSafetyConfig(string side, int platenKey)
        {
            using (var session = Persistence.OpenSession())
            {
                var proteins = session.LoadAllStartingWith<ChangedFoodSafetyProtein>(
                  "ProteinConfig/{0}/{1}/".Fmt(side, platenKey))
                  .ToDictionary(key => key.ProductCode, value => value);

                return new ChangedFoodSafetyConfig
                {
                    Proteins = proteins
                };
            }
        }

        public ChangedFoodSafetyProtein GetLanrarelFoodSafetyProteinConfig(string side, int platenKey, int proteinCode)
        {
            using (var session = Persistence.OpenSession())
            {
              return session.Load<ChangedFoodSafetyProtein>(
                "ProteinConfig/{0}/{1}/{2}".Fmt(side, platenKey, proteinCode));
            }
        }

        public void SetLanrarelFoodSafetyProteinConfig(string side, int platenKey, ChangedFoodSafetyProtein changedProtein)
        {
            using (var session = Persistence.OpenSession())
            {
              // The id is built from the protein's own ProductCode, so storing the same code again
              // replaces the earlier entry.
              session.Store(changedProtein, "ProteinConfig/{0}/{1}/{2}".Fmt(side, platenKey, changedProtein.ProductCode));
              session.SaveChanges();
            }
        }

        public void RemoveLanrarelFoodSafetyProteinConfig(string side, int platenKey, int proteinCode)
        {
            using (var session = Persistence.OpenSession())
            {
                // Deleting by id needs no prior load of the document.
                session.DeleteById("ProteinConfig/{0}/{1}/{2}".Fmt(side, platenKey, proteinCode));
                session.SaveChanges();
            }
        }
        
        /// <summary>
        /// Drops the whole collection of type T, not only the entries for one side or platen.
        /// </summary>
        public void ResetChanges<T>()
        {
            Persistence.DbCommands.DropCollection<T>();
        }

      public DateTime GetCurrentBusinessDay()
      {
        using (var session = Persistence.OpenSession())
        {
          var businessDay = session.Load<BusinessDay>("CurrentBusinessDay");
          // With no stored document, DateTime.MinValue is returned, so callers get a value rather
          // than null.
          return businessDay?.CurrentBusinessDay ?? DateTime.MinValue;
        }
      }

      public void SetCurrentBusinessDay(DateTime currentBusinessDay)
      {
        using (var session = Persistence.OpenSession())
        {
          session.Store(new BusinessDay { CurrentBusinessDay = currentBusinessDay }, "CurrentBusinessDay");
          session.SaveChanges();
        }
      }

      public MonitorState GetMonitorSideState(string side)
      {
        using (var session = Persistence.OpenSession())
        {
          var state = session.Load<MonitorStateWrapper>("MonitorSideState/{0}".Fmt(side));
          // A side whose state was never stored reads as NotConnected.
          return state?.State ?? MonitorState.NotConnected;
        }
      }

      public void SetMonitorSideState(string side, MonitorState state)
      {
        using (var session = Persistence.OpenSession())
        {
          session.Store(new MonitorStateWrapper { State = state }, "MonitorSideState/{0}".Fmt(side));
          session.SaveChanges();
        }
      }
    }
}
