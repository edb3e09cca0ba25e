/*
 * Registers a native crash-dump filter that writes a per-process dump file into a given folder,
 * then keeps only the newest dumps there. The parameterless constructor uses the native wrapper,
 * and the other constructor accepts any IClrDump.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ComponentModel.Composition;

namespace ZaldeVio.Framework.Microkernel.MiniDump
{
    [Export(typeof(ICrashHandler))]
    public class MinidumpCrashHandler : ICrashHandler
    {
        private readonly IClrDump _clrDump;

        public MinidumpCrashHandler() : this(new ClrDumpWrapper())
        {

        }

        public MinidumpCrashHandler(IClrDump clrDump)
        {
            _clrDump = clrDump;
        }

        public bool InstallUnhandledExceptionFilter(string outputDumpFolder)
        {
            // A blank folder returns false before anything is registered or deleted.
            if (string.IsNullOrWhiteSpace(outputDumpFolder))
            {
                return false;
            }

            var currenTProcess = Process.GetCurrentProcess();
            // The process name and id go into the file name, so process "app" with id 42 gets
            // ".../app_Crash_42.dmp".
            var outputDumpFile = "{0}/{1}_Crash_{2}.dmp".Fmt(outputDumpFolder, currenTProcess.ProcessName, currenTProcess.Id);

            try
            {
                // The dump type passed is 0. Any exception from registration is turned into false.
                return _clrDump.RegisterFilter(outputDumpFile, 0);
            }
            catch
            {
                return false;
            }
            finally
            {
                // Runs in finally, so pruning happens whether registration succeeded, failed or
                // threw.
                DeleteOldMiniDumps(outputDumpFolder);
            }

        }

        private static void DeleteOldMiniDumps(string outputDumpFolder)
        {
            var folderExist = Directory.Exists(outputDumpFolder);
            if (!folderExist)
            {
                return;
            }

            // Files are ordered newest first by creation time, and Skip(10) keeps the ten newest.
            // With 13 dumps, the three oldest are deleted.
            Directory.GetFiles(outputDumpFolder, "*.dmp")
                     .Select(a => new FileInfo(a))
                     .OrderByDescending(a => a.CreationTimeUtc)
                     .Skip(10)
                     .Each(a => a.Delete());
        }

    }
}
