using System;
using System.Globalization;
using System.IO;
using System.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Microkernel;
using ZaldeVio.Framework.Microkernel.Logging;
using ZaldeVio.Framework.Microkernel.Wrappers.IO;
using Xunit;

namespace ZaldeVio.Microkernel.Tests
{
    public class LoggerTests : IDisposable
    {
        private readonly string _output = Path.Combine(Path.GetTempPath(), "mk-logs-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            try { Directory.Delete(_output, true); } catch (IOException) { }
        }

        /// <summary>Logs one entry through a composed logger of instance store1; the columns of the one line written.</summary>
        private string[] WriteOne(int logId, params object[] args)
        {
            var container = Kernel.Compose(typeof(Logger), typeof(LogPurge), typeof(Scheduler), typeof(DirectoryWrapper), typeof(SystemProperties));
            var properties = container.GetExportedValue<ISystemProperties>();
            properties.SetMany(DefaultSystemProperties.DefaultProperties);
            properties.AddFromArguments(new[] { "-DOutputFolder=" + _output, "-DInstanceName=store1", "-DDataFolder=" + _output });
            var logger = container.GetExportedValue<IMicrokernelLogger>();

            logger.Initialize();
            ((Framework.Logging.ILogger)logger).Write(logId, args);
            logger.Dispose();

            var day = DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            var lines = File.ReadAllLines(Path.Combine(_output, "store1", day, "ZaldeVio.log"));
            return lines.Single().Split('\t');
        }

        [Fact]
        public void Entries_go_to_the_daily_log_of_the_instance_as_tab_separated_columns()
        {
            var columns = WriteOne(MicrokernelLogs.FatalDuplicateInstance, "store1");
            Assert.Equal("Microkernel", columns[3]);
            Assert.Equal(MicrokernelLogs.FatalDuplicateInstance.ToString(CultureInfo.InvariantCulture), columns[4]);
            Assert.StartsWith("LoggerTests.cs@", columns[5]);
            Assert.Equal("There is another instance running with the same Instance Name: [store1]. ZaldeVio will shutdown", columns[6]);
        }

        [Fact]
        public void The_unauthorized_contract_message_is_written_under_its_log_id()
        {
            Assert.Equal("Plugin P implements the global-only contract C. Only global plugins should implement global-only contracts.",
                WriteOne(MicrokernelLogs.UnauthorizedContractForPlugin, "P", "C")[6]);
        }
    }
}
