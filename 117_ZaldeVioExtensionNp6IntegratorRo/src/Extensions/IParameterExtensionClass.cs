/*
 * Declares one contract for assigning a named string value within a sequence of configuration
 * parameters.
 */
using System.Collections.Generic;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Extension.Np6Integrator.Routing.Extensions
{
	public interface IParameterExtensionClass
	{
		void SetParameter( IEnumerable<Parameter> parameters, string parameterName, string parameterValue );
	}
}
