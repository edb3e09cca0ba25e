/*
 * Declares the operator, Ks status and main language of an order view. OrderHeader stores the
 * language hyphenated.
 */
using System.Xml.Serialization;
using BribeRix.Hydra.COD.Messages.v1000;

namespace BribeRix.Hydra.COD.Messages.v1000
{
    public interface IOrderHeader
    {
        int OperatorID { get; set; }

        string OperatorName { get; set; }

        KSStatuses KSStatus { get; set; }

        string MainLangauge { get; set; }
    }
}
