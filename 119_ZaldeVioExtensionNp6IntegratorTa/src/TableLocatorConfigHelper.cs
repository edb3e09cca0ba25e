/*
 * Decides from store-wide TableLocator settings whether the table locator may start, and reports
 * which required settings are missing.
 */
using System;
using System.Collections.Generic;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;


namespace ZaldeVio.Extension.Np6Integrator.TableLocatorRouting
{
    public static class TableLocatorConfigHelper
    {
        public static bool CheckIfTableLocatorCanBeStarted(INp6IntegratorPlugin instance, out List<object> errors)
        {
            errors = new List<object>();

            var tableLocatorIsEnabled = instance.GetConfigurationParam("Store.wide", "TableLocator", "isEnabled", "false");
            // The enabled check ignores case, so "TRUE" passes. When disabled, the method returns
            // false with an empty error list, which lets callers tell disabled apart from
            // misconfigured.
            if (tableLocatorIsEnabled == null || !tableLocatorIsEnabled.Equals("true", StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            var tableLocatorDriver = instance.GetConfigurationParam("Store.wide", "TableLocator", "driver", null);
            var tableLocatorEndPoint = instance.GetConfigurationParam("Store.wide", "TableLocator", "serverEndpoint", null);

            if (string.IsNullOrWhiteSpace(tableLocatorDriver))
            {
                errors.Add("driver");
            }
            if (string.IsNullOrWhiteSpace(tableLocatorEndPoint))
            {
                errors.Add("serverEndpoint");
            }

            // Blank or whitespace values count as missing; with both missing, errors holds
            // "driver" and "serverEndpoint" and the result is false.
            return errors.Count <= 0;
        }

        /// <summary>
        /// Overload for callers that only need the yes or no answer.
        /// </summary>
        public static bool CheckIfTableLocatorCanBeStarted(INp6IntegratorPlugin instance)
        {
            return CheckIfTableLocatorCanBeStarted(instance, out _);
        }

    }
}
