/*
 * Exported part for media lookups: GetMediaInfo bundles the file name, locale and both imported
 * media databases into a MediaInfo, and Resolve returns this instance only when IMediaBroker is
 * requested.
 */
using System;
using System.ComponentModel.Composition;
using ZaldeVio.Framework.InternalServices.MediaDb;
using ZaldeVio.Framework.Microkernel.DependencyResolver;

namespace ZaldeVio.Framework.Microkernel.MediaDb
{
	[Export(typeof(IMediaBroker))]
	[Export(typeof(IResolverProvider))]
	public class MediaBroker : MarshalByRefObject, IMediaBroker, IResolverProvider
	{
		[Import]
		internal IMediaDb MediaDb;

		[Import]
		internal IHttpMediaDb HttpMediaDb;

		public MediaInfo GetMediaInfo(string mediaFileName, string locale)
		{
			return new MediaInfo(mediaFileName, locale, MediaDb, HttpMediaDb);
		}

		/// <summary>
		/// A null lease means remoting never expires this object while proxies to it exist.
		/// </summary>
		public override object InitializeLifetimeService() { return null; }

		public T Resolve<T>(Guid pluginId, string key = null) where T : class
		{
			if (typeof(T) != typeof(IMediaBroker)) return default(T);
			return (T) (object) this;
		}
	}
}
