/*
 * Declares reading and updating of configuration sections, either globally or for one node, plus
 * loading values from command-line arguments and reconfiguring every plugin.
 */
namespace ZaldeVio.Framework.Configuration
{
    using System.Collections.Generic;
    using JetBrains.Annotations;

    public interface IConfigurationManager
    {
        void ReadSection(Section section);

        Section ReadSection(string sectionName);

        Section ReadNodeSection(string sectionName, string nodeName);

        /// <summary>
        /// With no flags given, an update runs with replace off and both structure and parameter
        /// values on; UpdateNodeSection takes the same flags after nodeName.
        /// </summary>
        void UpdateSection(Section section, bool replace = false, bool updateStructure = true,
            bool updateParameterValues = true);

        void UpdateNodeSection(Section section, string nodeName, bool replace = false,
            bool updateStructure = true, bool updateParameterValues = true);

        void AddFromArguments([NotNull] IEnumerable<string> args);

        void ReconfigureAllPlugins();

        IEnumerable<string> GetConfiguredSectionNames();

        IEnumerable<KeyValuePair<string, Section>> GetSectionsWithParameterWithLegacyLocation();
    }
}
