using System.Collections.Generic;
using System.Xml.Linq;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.PosContracts.MobileOrdering
{
  /// <summary>
  /// Base class all plug-ins must inherit
  /// </summary>
  public abstract class MobileOrderingBase : ServiceBase, IMobileOrdering
  {
    /// <summary>
    /// Process the request to store the order at the staging table
    /// </summary>
    /// <param name="order">Order being processed.</param>
    /// <param name="key">Comanda number.</param>
    /// <returns>Xml element with result and timestamp where the order was stored.</returns>
    public abstract string ProcessStoreAtStagingRequest(XElement order, string key);

    /// <summary>
    /// Process the request to get an specific order at the staging area
    /// </summary>
    /// <param name="order">Order being processed.</param>
    /// <param name="key">Order number.</param>
    /// <returns>Xml element if the Staging Table doesn't contain the order, or an Xml with the order as content.</returns>
    public abstract string ProcessGetFromStagingRequest(XElement order, string key);

    /// <summary>
    /// Process the request to get if is there any order at the staging area
    /// </summary>
    /// <returns>Xml element indicating if exists or not the order</returns>
    public abstract string ProcessIsThereStagingOrder();

    /// <summary>
    /// Process the request to recover the order
    /// </summary>
    /// <param name="order">Order being processed.</param>
    /// <param name="key">Order number.</param>
    /// <returns>Xml element with the order selected to finish</returns>
    public abstract string ProcessRecallOrder(XElement order, string key);

    /// <summary>
    /// Process the request to get the order list
    /// </summary>
    /// <param name="lastRecalledOrderKey">comanda from a possible last recalled order.</param>
    /// <returns>Xml element with a list of orders.</returns>
    public abstract string ProcessListOrders(string lastRecalledOrderKey);

    /// <summary>
    /// Process the request to recover the order
    /// </summary>
    /// <param name="order">Order being processed.</param>
    /// <param name="key">Order number.</param>
    /// <param name="receiptValleroData">Vallero Data returned by the receipt printer.</param>
    /// <param name="receiptDataParameters">parameters to enrich receipt data.</param>
    /// <returns>Xml element with result msg of the Order recover</returns>
    public abstract string ProcessOrderFinalized(XElement order, string key, string receiptValleroData, 
      List<KeyValuePair<string, string>> receiptDataParameters);

    /// <summary>
    /// Process the request to get the information to be filled for the next order
    /// </summary>
    /// <param name="initialDate">Initial date search pattern</param>
    /// <param name="endDate">End date search pattern</param>
    /// <returns>Xml element with the information to be filled</returns>
    public abstract string ProcessGenerateInformation(string initialDate, string endDate);

    /// <summary>
    /// Process the request to get a specific order
    /// </summary>
    /// <param name="key">Order number.</param>
    /// <returns>Xml element with all the infos for the selected order</returns>
    public abstract string ProcessSearchSpecificOrder(string key);

    /// <summary>
    /// Process the request to set the state of an specific order 
    /// </summary>
    /// <param name="key">Key for the order</param>
    /// <param name="status">A boolean value based on N6 logic where it will be sent false for managed orders and true for non-managed</param>
    /// <returns></returns>
    public abstract string ProcessUpdateOrderStatus(string key, bool status);

    /// <summary>
    /// Process the request to return a list of the transferred orders
    /// </summary>
    /// <returns>Xml element with all the transferred orders</returns>
    public abstract string ProcessGetListOfTransferredOrders();

    /// <summary>
    /// Process the request to delete a transferred order
    /// </summary>
    /// <param name="key">Number of order desired to delete</param>
    /// <returns>Xml element with the confirmation message</returns>
    public abstract string ProcessDeleteTransferredOrder(string key);
    /// <summary>
    /// Cancel Mobile Order
    /// </summary>
    /// <param name="key">Number of order desired to delete</param>
    /// <returns>Order cancelled or not</returns>
    public abstract string ProcessCancelMobileOrder(string key);

    /// <summary>
    /// Check if the Order is already recalled
    /// </summary>
    /// <param name="key">id of order</param>
    /// <returns></returns>
    public abstract string ProcessIsOrderAlreadyRecalled(string key);
  }
}
