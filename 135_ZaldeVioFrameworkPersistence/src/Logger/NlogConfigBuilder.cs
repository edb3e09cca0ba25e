/*
 * Generates an NLog configuration for RavenDB's loggers and writes it to disk to change how much
 * the database logs. RavenDatabaseLogger gets a fresh builder from the MEF-exported factory, sets
 * the minimum level, and writes the serialized NlogConfig graph to NLog.config. That graph routes
 * loggers matching Raven.* through an async wrapper to a CSV file log that archives by size; the
 * archive limits come from system properties. The XML-attributed classes decide the element and
 * attribute names.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel.Logging;

namespace ZaldeVio.Framework.Persistence.Logger
{
    public class NlogConfigBuilder : INlogConfigBuilder
    {
        /// <summary>
        /// Stays at the enum's default until SetMinLevel is called, and is read only when Build
        /// runs.
        /// </summary>
        private DatabaseLoggerLevel _minLevel;

        public ISystemProperties SystemProperties { get; set; }
        public IMicrokernelLogger MicrokernelLogger { get; set; }

        public void SetMinLevel(DatabaseLoggerLevel level)
        {
            _minLevel = level;
        }

        public NlogConfig Build()
        {
            return new NlogConfig
            {
                Targets = CreateTargets(),
                Rules = CreateRules(),
                AutoReload = true
            };
        }

        /// <summary>
        /// Each call builds a new object graph, so the output reflects the level at the time of the
        /// call.
        /// </summary>
        public string BuildAsXmlString()
        {
            return Serialize(Build());
        }

        private Rules CreateRules()
        {
            return new Rules
            {
                Logger = new NlogLoggerElement
                {
                    Name = "Raven.*",
                    WriteTo = "AsyncLog",
                    MinLevel = _minLevel.ToString("G")
                }
            };
        }

        private Target[] CreateTargets()
        {
            return new Target[]
            {
                new AsyncWrapperTarget
                {
                    // Each Type value is written as an xsi:type attribute that names the target
                    // kind.
                    Type = "AsyncWrapper",
                    Name = "AsyncLog",
                    SplitGroupTarget = new SplitGroupTarget
                    {
                        Type = "SplitGroup",
                        FileTarget = CreateFileTarget()
                    }
                }
            };
        }

        private FileTarget CreateFileTarget()
        {
            return new FileTarget
            {
                Type = "File",
                Name = "File",
                ArchiveAboveSize = SystemProperties.Get(DefaultSystemProperties.MaxDbLogFileSize, 0L),
                FileName =
                    System.IO.Path.Combine(MicrokernelLogger.OutputFolder, "ZaldeVioDb", "ZaldeVioDb.log"),
                FileLayout = CreateFileLayout(),
                ArchiveNumbering = "DateAndSequence",
                ArchiveDateFormat = "yyyyMMdd",
                MaxArchiveFiles = SystemProperties.Get(DefaultSystemProperties.MaxDbLogFiles, (short) 0)
            };
        }

        private static FileLayout CreateFileLayout()
        {
            return new FileLayout
            {
                Type = "CsvLayout",
                FileColumns = CreateFileColumns()
            };
        }

        private static FileColumn[] CreateFileColumns()
        {
            return new FileColumn[]
            {
                new FileColumn {Name = "time", Layout = "${longdate}"},
                new FileColumn {Name = "logger", Layout = "${logger}"},
                new FileColumn {Name = "level", Layout = "${level}"},
                new FileColumn {Name = "database", Layout = "${mdc:item=database}"},
                new FileColumn {Name = "message", Layout = "${message}"},
                new FileColumn {Name = "exception", Layout = "${exception:format=tostring}"}
            };
        }

        private static string Serialize(NlogConfig instance)
        {
            var serializer = new XmlSerializer(typeof (NlogConfig));
            var settings = new XmlWriterSettings
            {
                Indent = true,
                OmitXmlDeclaration = true
            };

            using (var stringWriter = new StringWriter())
            {
                using (var xmlWriter = XmlWriter.Create(stringWriter, settings))
                {
                    serializer.Serialize(xmlWriter, instance);
                    return stringWriter.ToString();
                }
            }
        }
    }

    /// <summary>
    /// Each CreateNew hands out a separate builder carrying the imported properties, so a level set
    /// on one builder never reaches another.
    /// </summary>
    [Export(typeof (INlogConfigBuilderFactory))]
    public class NlogConfigBuilderFactory : INlogConfigBuilderFactory
    {
        [Import]
        public ISystemProperties SystemProperties { get; set; }

        [Import]
        public IMicrokernelLogger MicrokernelLogger { get; set; }

        public INlogConfigBuilder CreateNew()
        {
            return new NlogConfigBuilder
            {
                SystemProperties = SystemProperties,
                MicrokernelLogger = MicrokernelLogger
            };
        }
    }

    [XmlRoot("logger")]
    public class NlogLoggerElement
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("writeTo")]
        public string WriteTo { get; set; }

        [XmlAttribute("minlevel")]
        public string MinLevel { get; set; }
    }

    [Export(typeof (IDatabaseLogger))]
    public class RavenDatabaseLogger : IDatabaseLogger
    {
        /// <summary>
        /// The path is relative, so the file lands in the process's current directory.
        /// </summary>
        private const string NlogConfigFilePath = @".\NLog.config";

        [Import]
        public INlogConfigBuilderFactory NlogConfigBuilderFactory { get; set; }

        [Import]
        public Microkernel.Wrappers.IO.IFile File { get; set; }

        [Import]
        public ZaldeVio.Framework.Logging.ILogger Logger { get; set; }

        /// <summary>
        /// Rewrites the whole file on each call; the level is the only input that changes.
        /// </summary>
        public void Enable(DatabaseLoggerLevel level)
        {
            Logger.Write(MicrokernelLogs.EnablingDatabaseLogs, level.ToString("G"));
            var nlogConfigBuilder = NlogConfigBuilderFactory.CreateNew();
            nlogConfigBuilder.SetMinLevel(level);
            var nlogConfigFileContent = nlogConfigBuilder.BuildAsXmlString();

            File.WriteAllText(NlogConfigFilePath, nlogConfigFileContent);
        }

        /// <summary>
        /// Waits out the due time without blocking a thread, then rewrites the config with the
        /// given level. There is no cancellation, so every scheduled change is applied when its
        /// delay ends.
        /// </summary>
        public async Task ScheduleLogLevelChangeAsync(TimeSpan dueTime, DatabaseLoggerLevel level)
        {
            Logger.Write(MicrokernelLogs.SchedulingDatabaseLogsDisablement, dueTime.TotalMinutes);
            await TaskEx.Delay(dueTime);
            Enable(level);
        }
    }

    [XmlRoot("rules")]
    public class Rules
    {
        [XmlElement("logger")]
        public NlogLoggerElement Logger { get; set; }
    }

    [XmlRoot("target")]
    public class SplitGroupTarget : Target
    {
        [XmlElement("target")]
        public FileTarget FileTarget { get; set; }
    }

    [XmlRoot("target")]
    public class Target
    {
        /// <summary>
        /// The XML Schema instance namespace makes the attribute serialize as xsi:type.
        /// </summary>
        [XmlAttribute("type", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string Type { get; set; }
    }
}
