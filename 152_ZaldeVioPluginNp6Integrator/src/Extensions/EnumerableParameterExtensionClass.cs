/*
 * Sets a named Parameter's ValueString from any object, and does nothing when no parameter has
 * that name.
 */
using System.Collections.Generic;
using ZaldeVio.Framework.Configuration;
using System.Linq;

namespace ZaldeVio.Plugin.Np6Integrator.Extensions
{
    public static class EnumerableParameterExtensionClass
    {
        #region Methods

        public static void Set(this IEnumerable<Parameter> parameters, string name, object value)
        {
            // Only the first match is changed; later parameters with the same name keep their
            // values.
            Parameter parameter = parameters.ToList().FirstOrDefault(p => p.Name == name);
            if (parameter == null) return;

            // Clearing first means a null value leaves ValueString null rather than the old text.
            parameter.ValueString = null;

            if (value != null)
            {
                parameter.ValueString = value.ToString();
            }
        }

        #endregion
    }
}
