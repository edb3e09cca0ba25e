/*
 * Starts and stops the dump UI as a MEF export. Open registers this assembly's resources with the
 * web host, opens the host and starts the file watcher, while Close stops the watcher and Unload
 * disposes it.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Extension.SmartRouting.DumpUi.Services;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Extension.SmartRouting.DumpUi
{
    [Export(typeof(IDumpUi))]
    public class DumpUi : IDumpUi
    {
        [Import]
        public IWebHostService WebHostService;

        [Import]
        private IDumpFileWatcher watcher;

        public void Open()
        {
            WebHostService.RegisterResourceAssembly("ZaldeVio.Extension.SmartRouting.DumpUi.dll");
            WebHostService.Open();
            watcher.Start();
        }

        public void Close()
        {
            watcher.Stop();
        }

        public void Unload()
        {
            ((DumpFileWatcher)watcher).Dispose();
        }
    }
}
