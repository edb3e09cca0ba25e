/*
 * Decides whether the table locator can start from the Store.wide TableLocator configuration. It
 * must be enabled and must have both a driver and a server endpoint. The overload without the
 * errors list discards the names of missing settings.
 */
using System;
using System.Collections.Generic;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;

namespace ZaldeVio.Plugin.Np6Integrator.Helpers
{
    public static class TableLocatorHelper
    {
        #region Methods

        public static bool CheckIfTableLocatorCanBeStarted(INp6IntegratorPlugin instance, out List<object> errors)
        {
            errors = new List<object>();
            string isEnabled = instance.GetConfigurationParam("Store.wide", "TableLocator", "isEnabled", "false");

            // Any value other than true, ignoring case, means disabled; errors stays empty here,
            // so false with an empty list means disabled rather than misconfigured.
            if (isEnabled == null || !isEnabled.Equals("true", StringComparison.InvariantCultureIgnoreCase)) return false;

            string driver = instance.GetConfigurationParam("Store.wide", "TableLocator", "driver", null);
            string server = instance.GetConfigurationParam("Store.wide", "TableLocator", "serverEndpoint", null);

            if (string.IsNullOrWhiteSpace(driver))
            {
                errors.Add("driver");
            }

            if (string.IsNullOrWhiteSpace(server))
            {
                errors.Add("serverEndpoint");
            }

            // For example, a driver with a blank serverEndpoint gives false with errors containing
            // "serverEndpoint".
            return errors.Count <= 0;
        }

        public static bool CheckIfTableLocatorCanBeStarted(INp6IntegratorPlugin instance)
        {
            List<object> errors;
            return CheckIfTableLocatorCanBeStarted(instance, out errors);
        }

        #endregion
    }
}
