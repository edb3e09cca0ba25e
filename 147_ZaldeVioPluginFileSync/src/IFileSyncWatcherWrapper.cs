/*
 * A disposable per-file watcher whose event reporting can be paused and resumed.
 */
using System;

namespace ZaldeVio.Plugin.FileSync
{
	public interface IFileSyncWatcherWrapper : IDisposable
	{
		void Pause();

		void Resume();
	}
}
