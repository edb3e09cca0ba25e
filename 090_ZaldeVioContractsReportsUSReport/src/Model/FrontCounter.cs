/*
 * Pod 0 kind whose state comes from one view through FillTypeProperties; the recaller checks then
 * pick which POS id the composed text shows.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    /// <summary>
    /// Front counter orders keep per-order details from the view to build ALRIDEX and ORB numbers.
    /// </summary>
    public class FrontCounter : PodType
    {
        private string _composedTenderPos;
        private string _composedOrderKey;
        private string _orderSrc;
        private string _tableTagId;

        private string _posNumber;
        private string _orderNumber;

        public override int Pod => 0;

        public override string Name => "FRONT_COUNTER";

        public override string DisplayName => "Front Counter";

        public override string GetTableTagId()
        {
            return _tableTagId;
        }

        public override bool ShowTableTagInformation()
        {
            return !string.IsNullOrEmpty(_tableTagId);
        }

        /// <summary>
        /// Caches everything the text accessors read; PodType.Create calls this first, and the
        /// accessors rely on these fields being set.
        /// </summary>
        protected override void FillTypeProperties(View view)
        {
            _tableTagId = view.TableTagId;
            _composedTenderPos = "KS # " + view.TenderPos.GetPosIdFormated();
            _composedOrderKey = "KS # " + view.OrderKey.GetPosIdFormated();
            _posNumber = view.TenderPos.GetPosIdFormated();
            _orderSrc = view.OrderSrc;
            _orderNumber = OrderEx.CreateId(view.OrderKey, view.Major, view.Minor, view.TenderPos);
        }

        private bool IsRcpHhot()
        {
            return _composedTenderPos != _composedOrderKey ? true : false;
        }

        private bool IsMobileOrder()
        {
            // A null, empty or "0" source counts as not mobile; any other value counts as mobile.
            return (string.IsNullOrEmpty(_orderSrc) || _orderSrc == "0") ? false : true;
        }

        private bool IsUseRecallerId()
        {
            return IsRcpHhot() && IsMobileOrder();
        }

        private string GetAlridexNumber()
        {
            // The tender POS id is shown only when it differs from the order key's POS id and the
            // order is mobile; otherwise the order key's id is used.
            return IsUseRecallerId() ? _composedTenderPos : _composedOrderKey;
        }

        public override string GetComposedPodInformation()
        {
            // The POS number is left-padded with zeros to two characters, so "7" becomes "07";
            // longer values stay as they are.
            return $"{GetAlridexNumber()}      FC # {_posNumber.PadLeft(2, '0')}";
        }

        public override string GetOrbNumber()
        {
            // Right-aligns the POS and order number in six characters with spaces; longer results
            // are not cut.
            return $"{_posNumber}{_orderNumber}".PadLeft(6);
        }
    }
}
