using System.Linq;
using Raven.Client;

namespace ZaldeVio.Framework.Persistence
{
	public static class SearchOptionsExtension
	{
		/// <summary>
		/// Parse the current enum into its sibling search options.
		/// </summary>
		public static Raven.Client.SearchOptions Parse(this SearchOptions source)
		{
			// Maps by member name, so a value with no same-named field in the Raven enum gives
			// that enum's default value instead of failing.
			return typeof(Raven.Client.SearchOptions).GetFields().Where(field => field.Name == source.ToString())
				.Select(field => field.GetValue(null)).OfType<Raven.Client.SearchOptions>().FirstOrDefault();
		}
	}
}
