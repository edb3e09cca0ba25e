/*
 * Numeric log ids for this plugin and the table that gives each one a message format and a level;
 * ConfiguratorPlugin passes an argument array filling the numbered placeholders.
 */
using System.Collections.Generic;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.Configurator
{
    static class Logs
    {
        public const int InvalidFileWarning = 1;
        public const int ConfigDirectoryNotFound = 2;
        public const int ErrorImportingFile = 3;
        public const int SuccessfullyImportedFile = 4;
        public const int FileChangedInfo = 5;

        /// <summary>
        /// Placeholders follow the order of the array passed with each id; for example,
        /// InvalidFileWarning takes the file, the section name and the owning file.
        /// </summary>
        public static IEnumerable<LogDescriptor> GetTable()
        {
            return new[]
            {
                new LogDescriptor(InvalidFileWarning, "The file {0} contains a section named {1} already processed by another file {2}", LogType.Warn),
                new LogDescriptor(ConfigDirectoryNotFound, "The configuration directory '{0}' was not found. Please, create it and restart zaldeVio", LogType.Warn),
                new LogDescriptor(ErrorImportingFile, "The configuration file {0} has failed while being imported. Check debug logs for more information.", LogType.Error),
                new LogDescriptor(SuccessfullyImportedFile, "The configuration file {0} has been imported succesfully.", LogType.Debug),
                new LogDescriptor(FileChangedInfo, "The configuration file {0} has been {1} succesfully. Sections will be updated.", LogType.Debug),
            };
        }
    }
}
