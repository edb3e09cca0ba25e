using System;
using System.IO;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.FileSync
{
	public abstract class FileSyncPluginBase : ServiceBase, IFileSync, IDisposable
	{
		public abstract void WatchFile(string filePath);

		public abstract void WatchFiles(params string[] filePaths);

		public abstract void UnwatchFile(string filePath);

		public abstract void UnwatchFiles(params string[] filePaths);

		public abstract Stream DownloadFile(string filePath);

		public abstract void Dispose();
	}
}
