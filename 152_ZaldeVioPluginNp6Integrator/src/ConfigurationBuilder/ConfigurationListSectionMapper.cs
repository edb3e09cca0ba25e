/*
 * Turns one configuration value into a series of list elements. The value accessor, supplied by
 * ConfigurationListSectionBuilder, reads a parameter, and a caller-supplied splitter breaks the
 * value into items. Each item then gets a new element of the list section, filled through a
 * ConfigurationSectionBuilder. Errors are logged at debug level rather than thrown.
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
    public class ConfigurationListSectionMapper : IConfigurationListSectionMapper
    {
        #region Constants

        /// <summary>
        /// Format arguments are the source parameter name, the list section name, the exception
        /// message and the stack trace.
        /// </summary>
        private const string ExecuteMapperFailedLogMessage =
            "Failed to execute mapper from parameter {0} to ListSection {1}. Exception message: {2}. Exception stack trace: {3}.";

        #endregion

        #region Members

        [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
        private readonly ListSection _listSection;
        [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
        private readonly Func<string, string, string> _valueAccessor;

        #endregion

        #region Constructor

        public ConfigurationListSectionMapper(ListSection listSection, Func<string, string, string> valueAccessor)
        {
            _listSection = listSection;
            _valueAccessor = valueAccessor;
        }

        #endregion

        #region Properties

        public IConfigurationManager ConfigurationManager { get; set; }

        public ILogger Logger { get; set; }

        public INp6IntegratorPlugin Np6Integrator { get; set; }

        #endregion

        #region Methods - Public

        /// <summary>
        /// A null or whitespace value adds no elements. For example, "A;B" with a splitter on ';'
        /// gives two items and so two new elements. ToList runs the whole splitter before any
        /// element is added, so a splitter failure adds nothing; a callback failure stops later
        /// items but keeps earlier ones.
        /// </summary>
        public void SetSections<T>(string paramName, Func<string, IEnumerable<T>> splitter, Action<IConfigurationSectionBuilder, T> sectionBuilderCallback, string fallback = null)
        {
            try
            {
                var value = _valueAccessor(paramName, fallback);

                if (string.IsNullOrWhiteSpace(value))
                {
                    return;
                }

                splitter(value).ToList().ForEach(v => BuildSection(sectionBuilderCallback, v));
            }
            catch (Exception e)
            {
                Logger.WriteDebug(ExecuteMapperFailedLogMessage.Fmt(paramName, _listSection.Name, e.Message, e.StackTrace));
            }
        }

        /// <summary>
        /// Each item gets its own element from _listSection.Add() and its own builder carrying this
        /// mapper's services.
        /// </summary>
        private void BuildSection<T>(Action<IConfigurationSectionBuilder, T> sectionBuilderCallback, T value)
        {
            var builder = new ConfigurationSectionBuilder(_listSection.Add())
            {
                ConfigurationManager = ConfigurationManager,
                Logger = Logger,
                Np6Integrator = Np6Integrator
            };

            sectionBuilderCallback(builder, value);
        }

        #endregion
    }
}
