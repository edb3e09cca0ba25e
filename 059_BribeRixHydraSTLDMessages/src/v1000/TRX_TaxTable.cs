/*
 * Holds a list of ITaxType entries, such as those built by TaxType; the list itself starts null,
 * not empty.
 */
using System.Collections.Generic;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TRX_TaxTable : ITRX_TaxTable
    {
        public List<ITaxType> taxType { get; set; }
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
