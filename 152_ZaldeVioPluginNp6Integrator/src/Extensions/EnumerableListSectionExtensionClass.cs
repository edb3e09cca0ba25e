/*
 * Adds a lookup by name over a sequence of ListSection objects.
 */
using System.Collections.Generic;
using ZaldeVio.Framework.Configuration;
using System.Linq;

namespace ZaldeVio.Plugin.Np6Integrator.Extensions
{
    public static class EnumerableListSectionExtensionClass
    {
        #region Methods

        public static ListSection Get(this IEnumerable<ListSection> listSections, string name)
        {
            // Returns the first section whose Name equals name, or null when nothing matches or
            // the sequence is empty.
            return listSections.FirstOrDefault(listSection => listSection.Name == name);
        }

        #endregion
    }
}
