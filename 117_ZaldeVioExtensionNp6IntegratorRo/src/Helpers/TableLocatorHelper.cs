/*
 * Decides whether the table locator can start from the Store.wide TableLocator settings: it must
 * be enabled and have both a driver and a server endpoint. The overload without an errors
 * parameter discards the list of missing setting names.
 */
using System;
using System.Collections.Generic;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;

namespace ZaldeVio.Extension.Np6Integrator.Routing.Helpers
{
    public static class TableLocatorHelper
    {
         public static bool CheckIfTableLocatorCanBeStarted(INp6IntegratorPlugin instance,
                                                 out List<object> errors) 
        {
            errors = new List<object>();
            // check if feature was turned off
            var isEnabled = instance.GetConfigurationParam("Store.wide",
                                                 "TableLocator",
                                                 "isEnabled",
                                                 "false");
            // A null result or any value other than "true" in any letter case means disabled. The
            // method then returns false with an empty error list, which tells a disabled feature
            // apart from a misconfigured one.
            if (isEnabled == null ||
                !isEnabled.Equals("true",
                                  StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            // get the values and check the validation
            var driverType = instance.GetConfigurationParam("Store.wide",
                                                     "TableLocator",
                                                     "driver");
            var endpoint = instance.GetConfigurationParam("Store.wide",
                                                    "TableLocator",
                                                    "serverEndpoint");

            if (string.IsNullOrWhiteSpace(driverType))
            {
                errors.Add("driver");
            }

            if (string.IsNullOrWhiteSpace(endpoint))
            {
                errors.Add("serverEndpoint");
            }

           
            // Both checks run before returning, so callers see every blank setting at once.
            return errors.Count <= 0;
        }

        public static bool CheckIfTableLocatorCanBeStarted(INp6IntegratorPlugin instance)
        {
            return CheckIfTableLocatorCanBeStarted(instance, out _);
        }
    }
}
