/*
 * Data holder that is persisted and loaded under the fixed Id key, with aliases grouped by locale
 * in Table.
 */
#region Using Directives

using System.Collections.Generic;

#endregion

namespace ZaldeVio.Framework.Microkernel.MediaDb
{
	public class MediaAliasTable
	{
		public const string Id = "MediaAliasTable/Microkernel";

		/// <summary>
		/// { Locale, { Alias, MediaFileName }, ... }
		/// </summary>
		public IDictionary<string, IDictionary<string, string>> Table { get; set; }
	}
}
