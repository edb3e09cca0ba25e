/*
 * Sets a configuration parameter by name within a parameter sequence. It tolerates null loggers
 * and null sequences, and it logs rather than throws when the name is missing or the value is
 * rejected.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Logging;

#endregion

namespace ZaldeVio.Plugin.Np6Integrator.ConfigurationBuilder
{
    public static class ParameterCollectionExtensions
    {
        #region Constants

        private static readonly ILogger EmptyLogger = new EmptyLogger();
        private static readonly IEnumerable<Parameter> EmptyParameters = Enumerable.Empty<Parameter>();
        private const string ParameterNotFoundLogMessage = "Could not find parameter {0}. Value {1} will not be set.";
        private const string ParameterSetFailedLogMessage =
            "Failed to set value {0} on parameter {1}. Default value ({2}) will be set. Exception message: {3}. Exception stack trace: {4}.";

        #endregion

        #region Methods 

        [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
        public static void SetValue(this IEnumerable<Parameter> parameters, string parameterName, string value, ILogger logger)
        {
            logger = logger ?? EmptyLogger;
            parameters = parameters ?? EmptyParameters;

            var parameter = parameters.FirstOrDefault(c => c.Name == parameterName);

            if (parameter == null)
            {
                logger.WriteDebug(ParameterNotFoundLogMessage.Fmt(parameterName, value));
                return;
            }

            try
            {
                // If this setter throws, the catch logs the failure, including the parameter's
                // DefaultValueString, and assigns null.
                parameter.ValueString = value;
            }
            catch (Exception e)
            {
                logger.WriteDebug(ParameterSetFailedLogMessage.Fmt(value, parameterName, parameter.DefaultValueString, e.Message, e.StackTrace));

                // In case of setting the value failing we want to fall back to the default value
                parameter.ValueString = null;
            }
            
        }

        #endregion
    }
}
