/*
 * Sets one named parameter's ValueString from a string. A null logger is replaced by a no-op
 * logger and a null parameter list is treated as empty. A missing parameter or a rejected value is
 * logged at debug level instead of being thrown.
 */
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Extension.Np6Integrator.Routing.Extensions
{
	public static class ParameterCollectionExtensions
	{
		private static readonly ILogger EmptyLogger = new EmptyLogger();
		private static readonly IEnumerable<Parameter> EmptyParameters = Enumerable.Empty<Parameter>();

		private const string ParameterNotFoundLogMessage = "Could not find parameter {0}. Value {1} will not be set.";
		private const string ParameterSetFailedLogMessage = "Failed to set value {0} on parameter {1}. Default value ({2}) will be set. Exception message: {3}. Exception stack trace: {4}.";

		public static void SetValue(this IEnumerable<Parameter> parameters, string parameterName, string value, ILogger logger)
		{
			logger = logger ?? EmptyLogger;
			parameters = parameters ?? EmptyParameters;
			// Matching is exact and case-sensitive, and with duplicate names only the first match
			// is set.
			var param = parameters.FirstOrDefault(p => p.Name == parameterName);
			if (param == null)
			{
				logger.WriteDebug(ParameterNotFoundLogMessage.Fmt(parameterName, value));
				return;
			}
			try
			{
				param.ValueString = value;
			}
			catch (System.Exception e)
			{
				logger.WriteDebug(ParameterSetFailedLogMessage.Fmt(value, parameterName, param.DefaultValueString, e.Message, e.StackTrace));
				// The failed value is not retried; the parameter is left with a null ValueString
				// instead.
				param.ValueString = null;
			}
		}
    }
}
