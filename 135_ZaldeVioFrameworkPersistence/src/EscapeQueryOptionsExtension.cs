/*
 * Maps the framework's option to the library enum member with the same name by reflection; if no
 * name matches, FirstOrDefault yields the enum's zero value.
 */
using System.Linq;
using Raven.Client;

namespace ZaldeVio.Framework.Persistence
{
    public static class EscapeQueryOptionsExtension
    {
        public static Raven.Client.EscapeQueryOptions Parse(this EscapeQueryOptions source)
        {
            var item = typeof(Raven.Client.EscapeQueryOptions).GetFields()
                .Where(field => field.Name == source.ToString())
                .Select(field => field.GetValue(null))
                .OfType<Raven.Client.EscapeQueryOptions>()
                .FirstOrDefault();

            return item;
        }
    }
}
