/*
 * Pairs a list of Protein objects with a segment type string.
 */
using System.Collections.Generic;
using ZaldeVio.Plugin.GalleDor.Model;

namespace ZaldeVio.Plugin.GalleDor.ProteinsRouters
{

    public class AvailableProteins
    {
        public List<Protein> Proteins { get; set; }
        public string SegmentType { get; set; }
        /// <summary>
        /// A new instance starts with an empty, non-null list, ready to add to.
        /// </summary>
        public AvailableProteins()
        {
            Proteins=new List<Protein>();
        }
    }
}
