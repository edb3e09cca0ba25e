/*
 * Holds clamshell routing settings in one object. ClamshellConfigParser reads only Platens from
 * it, summing enabled platens' cell sequence entries into CellCount and copying each platen into
 * the section.
 */
using System.Collections.Generic;

namespace ZaldeVio.Extension.Np6Integrator.Routing.Model
{
    public class ClamshellConfig
    {
         public bool IsClamShellMode { get; set; }

         public string ServiceIdentifier { get; set; }

         public int MaxClamshellRows { get; set; }

         public int MaxClamshellColumns { get; set; }

         public string PlatenPriority { get; set; }

         public string PlatenSelectionOrder { get; set; }

         public IList<PlatenConfig> Platens { get; set; }

         public IEnumerable<KeyValuePair<string, string>> CookingMethods { get; set; }

         public int MaxNumberOfOrdersToSkip { get; set; }
    }
}
