using System;

using System.Collections.Generic;
using Raven.Abstractions.Replication;

namespace ZaldeVio.Framework.Persistence
{
	/// <summary>
	/// Compares ReplicationDestinations based on Url.
	/// </summary>
	public sealed class UrlEqualityComparer : IEqualityComparer<ReplicationDestination>
	{
		private static readonly IEqualityComparer<ReplicationDestination> UrlComparerInstance = new UrlEqualityComparer();

		/// <summary>
		/// The comparer instance
		/// </summary>
		public static IEqualityComparer<ReplicationDestination> UrlComparer
		{
			get { return UrlComparerInstance; }
		}

		/// <summary>
		/// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <returns>
		/// <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(ReplicationDestination x, ReplicationDestination y)
		{
			// The same reference, including two nulls, counts as equal before any member is read.
			if(ReferenceEquals(x, y)) return true;
			if(ReferenceEquals(x, null)) return false;
			if(ReferenceEquals(y, null)) return false;
			// Destinations of different runtime types never match, even when their URLs are equal.
			if(x.GetType() != y.GetType()) return false;
			return string.Equals(x.Url, y.Url, StringComparison.InvariantCultureIgnoreCase);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <param name="obj">The obj.</param>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		public int GetHashCode(ReplicationDestination obj)
		{
			// This hash ignores case as Equals does, so destinations that
			// Equals treats as equal hash alike. A null URL hashes to 0.
			return obj.Url == null ? 0 : StringComparer.InvariantCultureIgnoreCase.GetHashCode(obj.Url);
		}
	}
}
