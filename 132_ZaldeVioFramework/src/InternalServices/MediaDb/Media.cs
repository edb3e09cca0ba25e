/*
 * Wraps a media stream with its MIME type and byte size, and owns the stream for disposal.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace ZaldeVio.Framework.InternalServices.MediaDb
{
	[Serializable]
	public class Media : IDisposable
	{
		public Media(string mimeType, long size, Stream mediaStream)
		{
			MimeType = mimeType;
			Size = size;
			MediaStream = mediaStream;
		}

		public string MimeType { get; private set; }
		public long Size { get; private set; }
		public Stream MediaStream { get; private set; }

		/// <summary>
		/// Setting MediaStream to null afterwards makes a second Dispose call a no-op instead of
		/// disposing the stream twice.
		/// </summary>
		public void Dispose()
		{
			if(MediaStream != null)
			{
				MediaStream.Dispose();
			}

			MediaStream = null;
		}
	}
}
