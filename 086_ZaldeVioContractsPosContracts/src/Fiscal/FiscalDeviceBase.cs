using ZaldeVio.Framework;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.PosContracts.Fiscal
{
  /// <summary>
  /// Base class all plug-ins must inherit.
  /// </summary>
  public abstract class FiscalDeviceBase : ServiceBase, IFiscalDevice
  {
    /// <summary>
    /// Closes a fiscal sale.
    /// </summary>
    /// <param name="orderKey">order key</param>
    /// <param name="customData">Custom data for the received command. Could be used by Plug-ins to extend command parameters.</param>
    /// <returns>Operation result.</returns>
    public abstract FiscalResponse CloseSale(string orderKey, CustomData customData = null);

    /// <summary>
    /// Void a fiscal sale.
    /// </summary>
    /// <param name="orderKey">order key</param>
    /// <param name="customData">Custom data for the received command. Could be used by Plug-ins to extend command parameters.</param>
    /// <returns>Operation result.</returns>
    public abstract FiscalResponse VoidSale(string orderKey, CustomData customData = null);

    /// <summary>
    /// Reports the sales of the day in Z program mode or the sales at a specific moment in X  program mode.
    /// </summary>
    /// <param name="reportType">Report type (Z, X).</param>
    /// <param name="customData">Custom data for the received command. Could be used by Plug-ins to extend command parameters.</param>
    /// <returns>Operation result.</returns>
    public abstract string Report(string reportType, CustomData customData = null);

    /// <summary>
    /// Return the device status and errors
    /// </summary>
    /// <param name="customData">Custom data for the received command. Could be used by Plug-ins to extend command parameters.</param>
    /// <returns>Operation result.</returns>
    public virtual FiscalResponse GetDeviceStatus(CustomData customData = null)
    {
      // Plug-ins that do not override this throw NotImplementedException when asked for status.
      throw new System.NotImplementedException();
    }
  }

  /// <summary>
  /// Implements the results return of operations on the fiscal device.
  /// </summary>
  public class FiscalResponse
  {
    /// <summary>
    /// Carries the outcome of a fiscal operation.
    /// </summary>
    public FiscalErrorCode ErrorCode { get; set; }

    /// <summary>
    /// Custom data for the response. Could be used by Plug-ins to extend response.
    /// </summary>
    public CustomData CustomData { get; set; }

    #region Constructors
    /// <summary>
    /// CustomData starts empty so plug-ins can add response fields without a null check.
    /// </summary>
    public FiscalResponse()
    {
      CustomData = new CustomData();
    }
    #endregion
  }
}
