/*
 * Stores a media name and locale and passes them to the media stores given to the constructor, for
 * reading the media or getting its URL.
 */
using System;
using System.IO;

namespace ZaldeVio.Framework.InternalServices.MediaDb
{
	[Serializable]
	public class MediaInfo
	{
		private readonly IMediaDb _mediaDb;
		private readonly IHttpMediaDb _httpMediaDb;

		public string MediaName { get; private set; }
		public string MediaLocale { get; private set; }

		public MediaInfo(string mediaName, string locale, IMediaDb mediaDb, IHttpMediaDb httpMediaDb)
		{
			MediaName = mediaName;
			MediaLocale = locale;
			_mediaDb = mediaDb;
			_httpMediaDb = httpMediaDb;
		}

		public Media ReadMedia()
		{
			// If no IMediaDb was supplied, the read returns null and does not throw, so callers
			// must check the result.
			if(_mediaDb == null)
			{
				return null;
			}

			return _mediaDb.ReadMedia(MediaName, MediaLocale);
		}

		public Stream ReadMediaAsStream()
		{
			if(_mediaDb == null)
			{
				return null;
			}
			return _mediaDb.ReadMediaAsStream(MediaName, MediaLocale);
		}

		public Uri GetMediaUri()
		{
			// URL lookup depends only on the HTTP store, so it can work even when _mediaDb is
			// null, and the reverse is also true.
			if (_httpMediaDb == null)
			{
				return null;
			}
			return _httpMediaDb.GetMediaUrl(MediaName, MediaLocale);
		}
	}
}
