/*
 * Copies a clamshell configuration into a configuration section: first a single CellCount
 * parameter, then one list element per platen with its fields and nested segments. Every value
 * goes through IParameterExtensionClass.SetParameter; in ParameterExtensionClass that call logs
 * and skips a parameter name the section lacks. The section's existing platen and segment list
 * elements are cleared and rebuilt, so the section follows clamshellConfig.Platens.
 */
using System.Globalization;
using System.Linq;
using ZaldeVio.Extension.Np6Integrator.Routing.Extensions;
using ZaldeVio.Extension.Np6Integrator.Routing.Model;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Extension.Np6Integrator.Routing.Helpers
{
    public static class ClamshellConfigParser
    {
        public static void PassClamshellDataToSmartRouting(ClamshellConfig clamshellConfig, IParameterExtensionClass parameterExtension, Section section,  string listSection)
        { 
            ConvertClamshellToSmartRouting(clamshellConfig, parameterExtension, section);
            ConvertPlatenToSmartRouting(clamshellConfig, parameterExtension, section);
        }

        private static void ConvertClamshellToSmartRouting(ClamshellConfig clamshellConfig,IParameterExtensionClass parameterExtension, Section section)
        {
            // Sums the non-empty comma-separated entries of each enabled platen's cell sequence,
            // and disabled platens add nothing. Example: enabled "1,2,3", disabled "4,5" and
            // enabled "6,,7" give 3 + 0 + 2 = 5, because RemoveEmptyEntries drops the gap in the
            // double comma. Entries are counted, not parsed, so duplicates or non-numbers still
            // count.
            var cellCount = clamshellConfig.Platens.Aggregate(0,
                                                              (
                                                                  current,
                                                                  platen) =>
                                                              {
                                                                  var cellSequenceCount = platen.PlatenCellSequence.Split(new[]
                                                                                                                   {
                                                                                                                       ","
                                                                                                                   },
                                                                                                                   System.StringSplitOptions.RemoveEmptyEntries)
                                                                                                  .Length;
                                                                  return current +
                                                                         (platen.IsEnabled
                                                                              ? cellSequenceCount
                                                                              : 0);
                                                              });
            // Invariant culture keeps the count as plain digits whatever the thread culture.
            parameterExtension.SetParameter(section.Parameters,
                                            "CellCount",
                                            cellCount.ToString(CultureInfo.InvariantCulture));
        }

        private static void ConvertPlatenToSmartRouting(ClamshellConfig clamshellConfig, IParameterExtensionClass parameterExtension, Section section)
        {
            // The name match is exact and case-sensitive. Without a Platens list, no platen data
            // is written, though CellCount already was.
            var platens = section.ListSubSections.FirstOrDefault(p => p.Name.Equals("Platens"));
            if (platens == null)
            {
                return;
            }

            // Clearing first drops old elements instead of merging with them, so platens removed
            // from the config also vanish from the section.
            platens.Elements.Clear();
            foreach (var platen in clamshellConfig.Platens)
            {

                var platenSection = platens.Add();

                // Booleans go through ToString, so IsEnabled and IsClamshellCooking are written as
                // "True" or "False".
                parameterExtension.SetParameter(platenSection.Parameters, "PlatenKey", platen.PlatenKey.ToString());
                parameterExtension.SetParameter(platenSection.Parameters, "IsEnabled", platen.IsEnabled.ToString());
                parameterExtension.SetParameter(platenSection.Parameters, "PlatenName", platen.PlatenName);
                parameterExtension.SetParameter(platenSection.Parameters, "PlatenRows", platen.PlatenRows.ToString(CultureInfo.InvariantCulture));
                parameterExtension.SetParameter(platenSection.Parameters, "PlatenColumns", platen.PlatenColumns.ToString(CultureInfo.InvariantCulture));
                parameterExtension.SetParameter(platenSection.Parameters, "ProteinAssignment", platen.ProteinAssignment);
                parameterExtension.SetParameter(platenSection.Parameters, "PlatenCellSequence", platen.PlatenCellSequence);
                parameterExtension.SetParameter(platenSection.Parameters, "IsClamshellCooking", platen.IsClamshellCooking.ToString(CultureInfo.InvariantCulture));

                var platenSegments = platenSection.ListSubSections.FirstOrDefault(p => p.Name.Equals("PlatenSegments"));
                // A platen element without a PlatenSegments list keeps its other parameters; only
                // its segments are skipped.
                if (platenSegments == null)
                {
                    continue;
                }

                // As with platens, segments are replaced, giving one element per segment with its
                // Name and Cells strings.
                platenSegments.Elements.Clear();
                foreach (var segment in platen.PlatenSegments)
                {
                    var platenSegmentSection = platenSegments.Add();
                    parameterExtension.SetParameter(platenSegmentSection.Parameters, "Name", segment.Name);
                    parameterExtension.SetParameter(platenSegmentSection.Parameters, "Cells", segment.Cells);
                }
            }
        }
    }
}
