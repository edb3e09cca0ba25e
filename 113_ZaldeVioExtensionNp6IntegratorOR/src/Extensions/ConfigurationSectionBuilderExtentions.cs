/*
 * Copies every parameter of a holder's internal section onto a builder by name, using each value's
 * string or default, and returns the builder for chaining; FilterPermission uses it for each list
 * element.
 */
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Extension.Np6Integrator.ORB.Extensions
{
    public static class ConfigurationSectionBuilderExtentions
    {
        public static IConfigurationSectionBuilder CopyParametersFrom(this IConfigurationSectionBuilder config, ConfigurationSectionHolder section)
        {
            section.InternalSection.Parameters.Each(parameter => config.SetParameter(parameter.Name, parameter.ValueStringOrDefault));
            return config;
        }
    }
}
