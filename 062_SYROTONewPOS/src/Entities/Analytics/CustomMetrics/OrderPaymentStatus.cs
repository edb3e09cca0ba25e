namespace SYROTO.NewPOS.Entities.Analytics.CustomMetrics
{
    public enum OrderPaymentStatus
    {
        #region Members
        /// <summary>
        /// Default before any payment outcome is known. The spelling Sucess is the member name and
        /// must be kept as written wherever the value is named or parsed.
        /// </summary>
        Undefined,

        /// <summary>
        /// During payment process it has succeeded
        /// </summary>
        Sucess,

        /// <summary>
        /// During payment process it has failed
        /// </summary>
        Fail,

        /// <summary>
        /// State when user cancels payment without inserting any credit card or cancelled in AVS.
        /// </summary>
        CancelledWithoutPayment,

        /// <summary>
        /// State when order was redirected to FC.
        /// </summary>
        RedirectedToFC,

        /// <summary>
        /// State when payment is procesed over 3rd party mobile apps
        /// </summary>
        Mobile,

        /// <summary>
        /// State when payment is procesed over Coupon/Voucher
        /// </summary>
        CouponVoucher
        #endregion
    }
}
