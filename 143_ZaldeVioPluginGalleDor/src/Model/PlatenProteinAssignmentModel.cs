/*
 * Pairs a platen key with the protein type names assigned to it.
 */
using System.Collections.Generic;

namespace ZaldeVio.Plugin.GalleDor.Model
{
    public class PlatenProteinAssignmentModel
    {
        public int PlatenKey { get; set; }
        public IEnumerable<string> ProteinTypes { get; set; }
    }
}
