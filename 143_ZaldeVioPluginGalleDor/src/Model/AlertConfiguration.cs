/*
 * Copies an alert's settings from a config record into a settable model. The display name is the
 * translation of the key. The effective time is the configured time plus its adjustment.
 */
using System.Collections.Generic;
using ZaldeVio.Framework.InternalServices.I18N;

namespace ZaldeVio.Plugin.GalleDor.Model
{
    using ZaldeVio.Contracts.TalvoNo.Config;

    public class AlertConfiguration
    {
        public AlertConfiguration(AlertConfig alertConfig, II18N i18N)
        {
            Key = alertConfig.Key;
            Name = i18N.GetTranslation(alertConfig.Key);
            Time = alertConfig.Time;
            Adjustment = alertConfig.Adjustment;
            IngredientCodes = alertConfig.IngredientCodes;
            RequireAck = alertConfig.RequireAck;
            AudioFile = alertConfig.AudioFile;
        }

        public string Key { get; set; }
        public string Name { get; set; }
        public int Time { get; set; }
        public IEnumerable<int> IngredientCodes { get; set; }
        public int Adjustment { get; set; }
        public string AudioFile { get; set; }
        public bool RequireAck { get; set; }
        /// <summary>
        /// Recomputed on every read. For example, Time 300 and Adjustment -30 give 270, so changing
        /// either setter changes this value.
        /// </summary>
        public int CurrentTime => Time + Adjustment;
    }
}
