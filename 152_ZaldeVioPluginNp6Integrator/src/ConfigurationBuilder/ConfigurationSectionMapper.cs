/*
 * Copies single values from a configuration source into a section's parameters. The value accessor
 * supplied by ConfigurationSectionBuilder reads a source parameter, and an optional modifier
 * transforms it. The result is written to a named destination parameter.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Logging;

#endregion

namespace ZaldeVio.Plugin.Np6Integrator.ConfigurationBuilder
{
    public class ConfigurationSectionMapper : IConfigurationSectionMapper
    {
        #region Constants

        private const string MappingFailedLogMessage =
            "Error while mapping parameter {0} to {1} with value {2}. Exception Message {3}. Stack Trace: {4}.";

		#endregion

		#region Members

        /// <summary>
        /// Snapshot of the section's parameters taken at construction; destination names are looked
        /// up here.
        /// </summary>
        private readonly List<Parameter> _parameters;
        [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
        private readonly Func<string, string, string> _valueAccessor;
		
		#endregion
		
        #region Constructor

        public ConfigurationSectionMapper(Section section, Func<string, string, string> valueAccessor)
        {
            _valueAccessor = valueAccessor;

            _parameters = section.Parameters.ToList();
        }

        #endregion

		#region Properties
        
        public ILogger Logger { get; set; }

        #endregion

		#region Methods - Public

        /// <summary>
        /// Returns this so mappings chain, and each call fails independently. Whatever the accessor
        /// returns, including null, is written. Example: a source value "80" with modifier v =&gt;
        /// v + "0" writes "800" to destinationParam.
        /// </summary>
        public IConfigurationSectionMapper MapParameter(string paramName, string destinationParam, string fallback = null, Func<string, string> valueModifier = null)
        {
            string value = null;

            try
            {
                value = _valueAccessor(paramName, fallback);

                if (valueModifier != null)
                {
                    value = valueModifier(value);
                }

                _parameters.SetValue(destinationParam, value, Logger);
            }
            catch (Exception e)
            {
                // value holds whatever was read or modified before the failure, or null if the
                // accessor itself threw.
                Logger.WriteDebug(MappingFailedLogMessage.Fmt(paramName, destinationParam, value, e.Message, e.StackTrace));
            }

            return this;
        }

        #endregion
    }
}
