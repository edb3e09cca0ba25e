/*
 * Describes one platen's layout and state. CreatePlaten fills every property except PlatenType,
 * and ClamshellConfigParser writes every property except PlatenType into a section, with
 * PlatenCellSequence as comma-separated cell entries.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.TalvoNo.Config;

namespace ZaldeVio.Extension.Np6Integrator.Routing.Model
{
    public class PlatenConfig
    {
        public int PlatenKey { get; set; }
        
        public bool IsEnabled { get; set; }
        
        public bool IsClamshellCooking { get; set; }
        
        public string PlatenName { get; set; }
        
        public int PlatenRows { get; set; }
        
        public int PlatenColumns { get; set; }
        
        public string PlatenCellSequence { get; set; }
        
        public string ProteinAssignment { get; set; }

        public IList<SegmentConfig> PlatenSegments { get; set; }
        
        public PlatenType PlatenType { get; set; }
    }
}
