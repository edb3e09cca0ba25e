/*
 * Holds a product's configured cooking time, adjustment and alerts.
 */
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.TalvoNo.Config;
using ZaldeVio.Framework.InternalServices.I18N;

namespace ZaldeVio.Plugin.GalleDor.Model
{
    public class ProteinCookingTimeConfiguration
    {
        public ProteinCookingTimeConfiguration(ProteinConfig proteinConfig, II18N i18N)
        {
            ProductCode = proteinConfig.ProductCode;
            CookingTime = proteinConfig.CookingTime;
            Adjustment = proteinConfig.Adjustment;
            // Alerts are converted right away with the translation service, so
            // proteinConfig.Alerts must not be null.
            Alerts = proteinConfig.Alerts.Select(alert=> new AlertConfiguration(alert,i18N)).ToList();
        }

        public int ProductCode { get; set; }
        public int CookingTime { get; set; }
        public IEnumerable<AlertConfiguration> Alerts { get; set; }
        public int Adjustment { get; set; }

        public int CurrentCookingTime
        {
            // The time actually applied, e.g. CookingTime 120 with Adjustment 10 gives 130.
            get { return CookingTime + Adjustment; }
        }
    }
}
