/*
 * MEF-exported IParameterExtensionClass implementation that forwards each call to a SetValue
 * extension on the parameter sequence, passing along the imported logger.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.Np6Integrator.ConfigurationBuilder;

namespace ZaldeVio.Plugin.Np6Integrator.Extensions
{
    [Export(typeof (IParameterExtensionClass))]
    public class ParameterExtensionClass : IParameterExtensionClass
    {
        #region Properties

        /// <summary>
        /// Assigned by MEF composition; nothing in this class sets it otherwise.
        /// </summary>
        [Import]
        public ILogger Logger { get; set; }

        #endregion

        #region Methods

        public void SetParameter(IEnumerable<Parameter> parameters, string parameterName, string parameterValue)
        {
            parameters.SetValue(parameterName, parameterValue, Logger);
        }

        #endregion
    }
}
