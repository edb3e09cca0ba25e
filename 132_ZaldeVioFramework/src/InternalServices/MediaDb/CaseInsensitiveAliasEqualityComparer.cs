/*
 * Equality for MediaAlias that ignores case in the alias and compares locales through
 * LocaleComparer.
 */
using System;
using System.Collections.Generic;
using ZaldeVio.Framework.Utils;

namespace ZaldeVio.Framework.InternalServices.MediaDb
{
	[Serializable]
	public sealed class CaseInsensitiveAliasEqualityComparer : IEqualityComparer<MediaAlias>
	{
		public bool Equals(MediaAlias x, MediaAlias y)
		{
			// Passing a null MediaAlias for x or y throws, because Alias is read before any null
			// check.
			return string.Equals(x.Alias, y.Alias, StringComparison.CurrentCultureIgnoreCase)
				   && LocaleComparer.Instance.Equals(x.Locale, y.Locale);
		}

		public int GetHashCode(MediaAlias obj)
		{
			unchecked
			{
				// A null Alias or Locale counts as 0; unchecked lets the multiply by 397 wrap
				// rather than throw.
				return ((obj.Alias != null ? StringComparer.CurrentCultureIgnoreCase.GetHashCode(obj.Alias) : 0)*397) ^ (obj.Locale != null ? LocaleComparer.Instance.GetHashCode(obj.Locale) : 0);
			}
		}

		public CaseInsensitiveAliasEqualityComparer()
		{
		}

		public static CaseInsensitiveAliasEqualityComparer Instance { get; } = new CaseInsensitiveAliasEqualityComparer();
	}
}
