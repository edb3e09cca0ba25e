/*
 * Declares status header fields. RefreshStatusHeader always fills Enabled and DayPartMenu, and
 * fills the Ks and operator fields only for status messages.
 */
using System.Xml.Serialization;
using BribeRix.Hydra.COD.Messages.v1000;

namespace BribeRix.Hydra.COD.Messages.v1000
{
    public interface IRefreshStatusHeader
    {
        bool Enabled { get; set; }

        string DayPartMenu { get; set; }

        string KsID { get; set; }

        KSStatuses KsStatus { get; set; }

        int OperatorID { get; set; }

        string OperatorName { get; set; }
    }
}
