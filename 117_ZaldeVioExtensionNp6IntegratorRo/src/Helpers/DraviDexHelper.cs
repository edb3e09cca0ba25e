/*
 * Parses and defaults grill monitor settings: row and column counts, the number of orders to skip,
 * platen priority lists and cell sequences. Each parser falls back to a fixed default instead of
 * failing, so bad configuration text still yields a usable value. CreatePlaten builds a
 * PlatenConfig from these defaults. GetGrillCellSequence falls back to CreateAutoGrillCellSequence
 * when a sequence is blank or has no valid entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.TalvoNo.Config;
using ZaldeVio.Extension.Np6Integrator.Routing.Model;
using PlatenConfig = ZaldeVio.Extension.Np6Integrator.Routing.Model.PlatenConfig;

namespace ZaldeVio.Extension.Np6Integrator.Routing.Helpers
{
    public static class DraviDexHelper
    {

        public const int GalleDorRowsDefaultValue            = 1;
        public const int GalleDorColumnsDefaultValue         = 3;
        public const int GalleDorCellRowsDefaultValue        = 3;
        public const int GalleDorCellColumnsDefaultValue     = 3;
        public const string GalleDorSequenceDefaultValue      = "1,2,3";
        public const string GalleDorCellSequenceDefaultValue  = "1,2,3,4,5,6,7,8,9";
        public const string GalleDorPlatenSelectionOrderDefaultValue = "SEQUENTIAL";

        public const int GalleDorRowsMaximumValue      = 255;
        public const int GalleDorColumnsMaximumValue   = 255;

        /// <summary>
        /// Clamshell layouts cap rows and columns at 5, and other layouts at 255; the row and
        /// column parsers choose the cap by isClamshell.
        /// </summary>
        public const int GalleDorClamshellColumnsMaximumValue = 5;
        public const int GalleDorClamshellRowsMaximumValue   = 5;



        public static int ParseGrillMonitorRows(string readParameter,bool isClamshell = true)
        {
            // Null, non-numeric, zero, negative or over-limit text all return the default of 1
            // rather than being clamped. With isClamshell true, "7" gives 1 and "4" gives 4.
            if ((readParameter == null) ||
                (!int.TryParse(readParameter,
                               out var monitorRows)) ||
                 (monitorRows <= 0) ||
                 (monitorRows > (isClamshell 
                                     ? GalleDorClamshellRowsMaximumValue
                                     : GalleDorRowsMaximumValue)))
            {
                return GalleDorRowsDefaultValue;
            }

            return monitorRows;
        }

        public static int ParseGrillMonitorColumns(string readParameter,bool isClamshell = true)
        {
            // Follows the same rule as rows but with a default of 3. With isClamshell false, "300"
            // gives 3 and "200" gives 200.
            if ((readParameter == null) ||
                (!int.TryParse(readParameter,
                               out var monitorColumns)) ||
                (monitorColumns <= 0) ||
                (monitorColumns > (isClamshell 
                                       ? GalleDorClamshellColumnsMaximumValue
                                       :GalleDorColumnsMaximumValue)))
            {
                return GalleDorColumnsDefaultValue;
            }

            return monitorColumns;
        }

        public static int ParseGrillMonitorSkipCount(string readParameter)
        {
            // default value in case reading fails
            if (!int.TryParse(readParameter, out var numberOfOrdersToSkip))
            {
                return 5;
            }

            // Any parsed integer is returned as is, including zero or negative values; only null
            // or unparseable text falls back to 5.
            return numberOfOrdersToSkip;
        }
        
        /// <summary>
        /// Builds an enabled, non-clamshell platen by default, with an empty name and protein
        /// assignment and the default cell sequence. A null segment list becomes an empty list, and
        /// PlatenType keeps its default value.
        /// </summary>
        public static PlatenConfig CreatePlaten(int platenKey,
                                                int platenRows = GalleDorCellRowsDefaultValue,
                                                int platenColumns = GalleDorColumnsDefaultValue,
                                                IList<SegmentConfig> segments = null,
                                                bool isEnabled = true,
                                                bool isClamshellCooking = false,
                                                string cellSequence = GalleDorCellSequenceDefaultValue
                                                   )
        {
            return new PlatenConfig
                   {
                       PlatenKey = platenKey,
                       IsEnabled = isEnabled,
                       IsClamshellCooking = isClamshellCooking,
                       ProteinAssignment = string.Empty,
                       PlatenCellSequence = cellSequence,
                       PlatenColumns = platenColumns,
                       PlatenRows = platenRows,
                       PlatenName = string.Empty,
                       PlatenSegments = segments ?? new List<SegmentConfig>(),
                   };
        }

        public static int[] GetGrillCellSequence(string grillSequence, int cols, int rows)
        {
            // if not provided, auto-create default cell sequence based on cols/rows
            if (string.IsNullOrWhiteSpace(grillSequence))
            {
                return CreateAutoGrillCellSequence(cols, rows);
            }

            // Only entries that parse to 1..cols*rows survive, and repeats are dropped. Example:
            // "3, 1, x, 3, 12" with cols 3 and rows 3 gives [3, 1], because x fails to parse, the
            // second 3 repeats and 12 exceeds 9. If cols*rows is 0, everything is filtered out and
            // the auto sequence is empty too.
            var totalCells = cols * rows;
            var sequence = grillSequence.Split(',')
                                        .Where(v => int.TryParse(v.Trim(), out var num) && num > 0 && num <= totalCells)
                                        .Select(v => Convert.ToInt32(v))
                                        .Distinct()
                                        .ToArray();

            // if empty or malformed input, auto-create based on cols/rows
            if (sequence.Length == 0)
            {
                return CreateAutoGrillCellSequence(cols, rows);
            }

            return sequence;

        }

        /// <summary>
        /// Returns a comma-separated priority string, not parsed numbers; defaultPriorities is
        /// passed through unchecked when it is used.
        /// </summary>
        public static string GetPlatenPriorities(string inputSequence, int platenCount, string defaultPriorities)
        {
            // if not provided, use default
            if (string.IsNullOrWhiteSpace(inputSequence))
            {
                return defaultPriorities;
            }

            // only take whole numbers that are not greater than the number of platens
            var sequence = inputSequence.Split(',')
                                        .Where(v => int.TryParse(v.Trim(), out var num) && num > 0 && num <= platenCount)
                                        .Distinct()
                                        .ToArray();

            // if no valid entries remain, use default
            if (sequence.Length == 0)
            {
                return defaultPriorities;
            }

            // Entries are range-checked after trimming but de-duplicated and returned as written.
            // Example: "2, 1,2,5" with platenCount 3 gives "2, 1", because 5 is too large and the
            // second "2" repeats.
            return string.Join(",", sequence);
        }

        // should be only used if the cell sequence wasn't provided,
        // we auto-create a cell sequence based on rows/cols
        public static int[] CreateAutoGrillCellSequence(int cols, int rows)
        {
            // Numbers the cells 1 through cols*rows in order; for example, cols 3 and rows 2 give
            // [1,2,3,4,5,6], and a count of zero gives an empty array.
            var totalCells = cols * rows;
            var sequence = new int[totalCells];
            for (var i = 1; i <= totalCells; i++)
            {
                sequence[i - 1] = i;
            }

            return sequence;
        }
    }
}
