/*
 * Adds a tolerant setter for named configuration parameters: it looks a parameter up by name,
 * assigns its text value, and reports problems to a debug log instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Utils;

namespace ZaldeVio.Extension.Np6Integrator.TableLocatorRouting
{
    public static class ParameterCollectionExtensions
    {
        private static readonly ILogger EmptyLogger = new EmptyLogger();
        private static readonly IEnumerable<Parameter> EmptyParameters = Enumerable.Empty<Parameter>();
        private const string ParameterNotFoundLogMessage = "Could not find parameter {0}. Value {1} will not be set.";
        private const string ParameterSetFailedLogMessage = "Failed to set value {0} on parameter {1}. Default value ({2}) will be set. Exception message: {3}. Exception stack trace: {4}.";
        public static void SetValue(this IEnumerable<Parameter> parameters, string parameterName, string value, ILogger logger)
        {
            // Null inputs are swapped for empty substitutes, so a null collection simply ends in
            // the not-found log and return.
            logger = logger ?? EmptyLogger;
            parameters = parameters ?? EmptyParameters;
            // Name matching is exact and case-sensitive; with duplicate names only the first match
            // is set.
            var parameter = parameters.FirstOrDefault(m => m.Name == parameterName);
            if (parameter == null)
            {
                logger.WriteDebug(ParameterNotFoundLogMessage.Fmt(parameterName, value));
                return;
            }
            try
            {
                parameter.ValueString = value;
            }
            catch (Exception ex)
            {
                logger.WriteDebug(ParameterSetFailedLogMessage.Fmt(value, parameterName, parameter.DefaultValueString, ex.Message, ex.StackTrace));
                // When the assignment throws, the failure is logged together with the parameter's
                // DefaultValueString, and ValueString is then cleared to null.
                parameter.ValueString = null;
            }
        }
    }
}
