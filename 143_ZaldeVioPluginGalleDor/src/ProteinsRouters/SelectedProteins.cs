/*
 * Holds the proteins chosen for a platen. Proteins starts as an empty list, while
 * UnblockableProteins stays null until it is assigned.
 */
using System.Collections.Generic;
using ZaldeVio.Plugin.GalleDor.Model;

namespace ZaldeVio.Plugin.GalleDor.ProteinsRouters
{
    public class SelectedProteins
    {
        public SelectedProteins()
        {
            Proteins = new List<Protein>();
        }

        public List<Protein> Proteins { get; set; }
        public List<Protein> UnblockableProteins { get; set; }
    }
}
