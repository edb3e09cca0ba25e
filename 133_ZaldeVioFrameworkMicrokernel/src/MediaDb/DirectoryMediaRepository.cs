/*
 * Serves media files from one flat directory, looked up by file name. The constructor checks that
 * the directory exists, builds a case-insensitive set of its file names, and starts a watcher that
 * rebuilds the set whenever a file there is created, deleted or renamed. Every lookup goes through
 * GetMediaPath, which resolves the name against the directory and refuses results that land
 * outside it. The tag, stream and Media readers return null when the path is refused or the file
 * is missing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZaldeVio.Framework.InternalServices.MediaDb;
using ZaldeVio.Framework.Microkernel.Utility;
using JetBrains.Annotations;

namespace ZaldeVio.Framework.Microkernel.MediaDb
{
	public class DirectoryMediaRepository : IMediaRepository, IDisposable
	{
		private readonly FileSystemWatcher _watcher;

		public DirectoryMediaRepository([NotNull] string fileSystemPath, [NotNull] string[] localeSegments)
		{
			if (fileSystemPath == null)
				throw new ArgumentNullException("fileSystemPath");

			if (localeSegments == null)
				throw new ArgumentNullException("localeSegments");

			if (!Directory.Exists(fileSystemPath))
				throw new DirectoryNotFoundException("Directory not found: {0}".Fmt(fileSystemPath));

			FileSystemPath = fileSystemPath;
			LocaleSegments = localeSegments;
			// The set is loaded before the watcher starts, so MediaFileNames is not null once
			// construction finishes; watcher events then replace the set instead of editing it.
			LoadMediaNames();
			_watcher = new FileSystemWatcher(FileSystemPath) {EnableRaisingEvents = true};
			_watcher.Created += (s, args) => LoadMediaNames();
			_watcher.Deleted += (s, args) => LoadMediaNames();
			_watcher.Renamed += (s, args) => LoadMediaNames();
		}

		public string FileSystemPath
		{
			get; private set;
		}

		public string[] LocaleSegments
		{
			get; private set;
		}

		public ISet<string> MediaFileNames
		{
			get; private set;
		}

		public string GetMediaTag(string mediaFileName)
		{
			string absolutePath = GetMediaPath(mediaFileName);
			if (absolutePath == null)
				return null;

			var fileInfo = new FileInfo(absolutePath);
			if (!fileInfo.Exists)
				return null;

			// The tag is the last write time as a file-time number, so it changes whenever the
			// file is rewritten.
			return fileInfo.LastWriteTimeUtc.ToFileTimeUtc().ToString();
		}

		public Stream ReadMediaAsStream(string mediaFileName)
		{
			string absolutePath = GetMediaPath(mediaFileName);
			if (absolutePath == null || !File.Exists(absolutePath))
				return null;

			// The stream is opened for asynchronous reads with a 4096-byte buffer and lets other
			// readers share the file; the caller must dispose it.
			return new FileStream(absolutePath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, true);
		}

		public Media ReadMedia(string mediaFileName)
		{
			Stream s = ReadMediaAsStream(mediaFileName);
			if (s == null)
				return null;

			FileInfo fileInfo = new FileInfo(GetMediaPath(mediaFileName));

			return new Media(
				MimeTypeUtils.GetMimeType(mediaFileName),
				fileInfo.Length,
				s);
		}

		public void Dispose()
		{
			if (_watcher != null)
				_watcher.Dispose();
		}

		private string GetMediaPath(string mediaFileName)
		{
			string basePath = Path.GetFullPath(FileSystemPath);
			if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
				basePath += Path.DirectorySeparatorChar;

			string fullPath = Path.GetFullPath(Path.Combine(basePath, mediaFileName));
			// The trailing separator stops a sibling such as media2 from matching base media; a
			// name like ..\x.png resolves above the base and yields null.
			return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase) ? fullPath : null;
		}

		private void LoadMediaNames()
		{
			IEnumerable<string> fileNames = Directory.EnumerateFiles(FileSystemPath).Select(Path.GetFileName);

			MediaFileNames = new HashSet<string>(fileNames, StringComparer.InvariantCultureIgnoreCase);
		}
	}
}
