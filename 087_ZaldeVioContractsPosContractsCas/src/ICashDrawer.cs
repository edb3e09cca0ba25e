namespace ZaldeVio.Contracts.PosContracts.CashDrawer
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Web;
    using System.Threading.Tasks;
    using Framework.DriverContracts;
    using Framework.ServiceContracts;
    using Models;

    /// <summary>
    /// Open is a POST through WebInvoke because it acts on the device; GetStatus is a GET through
    /// WebGet because it only reads.
    /// </summary>
    [ServiceContract]
    public interface ICashDrawer : IService
    {
        /// <summary>
        /// Forces the cash drawer to open, even if it has already been opened.
        /// </summary>
        [OperationContract, WebInvoke]
        CashDrawerStatus Open();

        /// <summary>
        /// Gets the current state of the cash drawer.
        /// </summary>
        [OperationContract, WebGet]
        CashDrawerStatus GetStatus();
    }

    /// <summary>
    /// Driver contract for cash drawers.  Subscribe to the
    /// <codeInline>CashDrawerStatusChanged</codeInline> event to receive status changes.
    /// </summary>
    public interface ICashDrawerDriver : IDriver
    {
        /// <summary>
        /// Triggered when the cash drawer status changes.
        /// </summary>
        event EventHandler<CashDrawerStatusChangedEventArgs> CashDrawerStatusChanged;

        /// <summary>
        /// Forces the cash drawer to open, even if it has already been opened.
        /// </summary>
        Task<CashDrawerStatus> OpenAsync();

        /// <summary>
        /// Gets the current state of the cash drawer.
        /// </summary>
        Task<CashDrawerStatus> GetStatusAsync();
    }
}
