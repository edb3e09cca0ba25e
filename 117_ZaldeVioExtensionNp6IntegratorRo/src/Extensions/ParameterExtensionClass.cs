/*
 * Exposes the SetValue extension as an exported MEF part, passing along the imported Logger, which
 * SetValue replaces with a no-op logger when it is null.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Extension.Np6Integrator.Routing.Extensions
{
    [Export(typeof(IParameterExtensionClass))]
    public class ParameterExtensionClass : IParameterExtensionClass
    {
        [Import]
        public ILogger Logger { get; set; }

		public void SetParameter(IEnumerable<Parameter> parameters, string parameterName, string parameterValue)
		{
			parameters.SetValue(parameterName, parameterValue, Logger);
		}
    }
}
