/*
 * Describes pod 1, the only pod type in these files that keeps per-order state. FillTypeProperties
 * copies the table tag, the formatted tender POS and an order id built by OrderEx.CreateId from a
 * View. The getters then build print fields from those three fields, so the fill must run before
 * any getter; until then the fields are null.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public class DriveThru : PodType
    {
        private string _tableTagId;

        private string _posNumber;

        private string _orderNumber;

        public override int Pod => 1;

        public override string Name => "DRIVE_THRU";

        public override string DisplayName => "Drive - Thru";

        protected override void FillTypeProperties (View view)
        {
            _tableTagId = view.TableTagId;
            _posNumber = view.TenderPos.GetPosIdFormated();
            _orderNumber = global::ZaldeVio.Contracts.Reports.USReports.Operations.Model.OrderEx.CreateId (view.OrderKey, view.Major, view.Minor, view.TenderPos);
        }

        public override string GetTableTagId ()
        {
            return _tableTagId;
        }

        public override bool ShowTableTagInformation ()
        {
            return !string.IsNullOrEmpty (_tableTagId);
        }

        /// <summary>
        /// Zero-pads the POS number to at least two characters after a fixed prefix, e.g. a POS
        /// number "3" gives "   # 03" and "12" gives "   # 12".
        /// </summary>
        public override string GetComposedPodInformation ()
        {
            return $"   # {_posNumber.PadLeft(2, '0')}";
        }

        /// <summary>
        /// Joins POS number and order id and left-pads with spaces to at least six characters, e.g.
        /// "3" and "45" give "   345"; longer results are kept whole.
        /// </summary>
        public override string GetOrbNumber ()
        {
            return $"{_posNumber}{_orderNumber}".PadLeft (6);
        }
    }
}
