/*
 * Holds a list of ITenderType entries, each parsed by TenderType; the property starts null until a
 * caller assigns a list.
 */
using System.Collections.Generic;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TRX_TenderTable : ITRX_TenderTable
    {
        public List<ITenderType> tenderType { get; set; }
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
