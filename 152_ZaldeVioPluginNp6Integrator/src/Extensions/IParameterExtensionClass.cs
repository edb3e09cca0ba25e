/*
 * Declares a contract that sets one named parameter's string value within a sequence of Parameter
 * objects.
 */
using System.Collections.Generic;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugin.Np6Integrator.Extensions
{
    public interface IParameterExtensionClass
    {
        #region Methods

        void SetParameter(IEnumerable<Parameter> parameters, string parameterName, string parameterValue);

        #endregion
    }
}
