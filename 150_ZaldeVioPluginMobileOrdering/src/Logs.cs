/*
 * Numbers the plugin's log events and pairs each number with a message template and a log level.
 * The integer constants name the events, and Table binds every one of them to a LogDescriptor
 * carrying its text, with every entry at debug level. The messages cover storing, getting,
 * recalling, finalizing, cancelling and cleaning up orders, plus statistics and timer events.
 */
namespace ZaldeVio.Plugin.MobileOrdering {
  using System;
  using System.Linq;
  using Framework.Logging;
  using ZaldeVio.Framework;

  static class Logs {
    /// <summary>
    /// Identifiers run from 1 to 21 with no gaps or repeats, and each one appears exactly once in
    /// Table below.
    /// </summary>
    internal const Int32 Started                   = 1;
    internal const Int32 Store                     = 2;
    internal const Int32 Get                       = 3;
    internal const Int32 IsThereStagingOrder       = 4;
    internal const Int32 RecallOrder               = 5;
    internal const Int32 OrderFinalized            = 6;
    internal const Int32 UndoRecall                = 7;
    internal const Int32 ListOrders                = 8;
    internal const Int32 CleanUp                   = 9;
    internal const Int32 GenerateInformation       = 10;
    internal const Int32 TimerSet                  = 11;
    internal const Int32 CleanUpRotine             = 12;
    internal const Int32 GenericValleroRequestError    = 13;
    internal const Int32 OrderNotFound             = 14;
    internal const Int32 OrderUpdate               = 15;
    internal const Int32 AlreadyRecalled           = 16;
    internal const Int32 TransferredOrders         = 17;
    internal const Int32 DeleteTransferredOrder    = 18;
    internal const Int32 CancelMobileOrder         = 19;
    internal const Int32 FinalizeOrder             = 20;
    internal const Int32 IsOrderAlreadyRecalled    = 21;


    /// <summary>
    /// Messages use numbered placeholders in composite-format style: OrderFinalized takes three
    /// values; GenerateInformation, OrderUpdate and IsOrderAlreadyRecalled take two; ListOrders,
    /// CleanUpRotine and TransferredOrders take none; every other entry takes one.
    /// </summary>
    internal static readonly LogDescriptor[] Table = new[]{
      new LogDescriptor(Started, "Plugin started: {0}", LogType.Debug),
      new LogDescriptor(Store, "Storing order {0} at Staging Area", LogType.Debug),
      new LogDescriptor(Get, "Getting order {0} at Staging Area", LogType.Debug),
      new LogDescriptor(IsThereStagingOrder, "Is there staging order? ret = {0}", LogType.Debug),
      new LogDescriptor(RecallOrder, "Setting order {0} as recalled", LogType.Debug),
      new LogDescriptor(OrderFinalized, "order {0} is finalized, modified {1}, timeOfCheckin {2}", LogType.Debug),
      new LogDescriptor(UndoRecall, "Setting order {0} as not recalled", LogType.Debug),
      new LogDescriptor(ListOrders, "Returning a list of orders in staging area", LogType.Debug),
      new LogDescriptor(CleanUp, "Cleaning up order {0}", LogType.Debug),
      new LogDescriptor(GenerateInformation, "Generating information from initialDate {0} to endDate {1}", LogType.Debug),
      new LogDescriptor(TimerSet, "CleanUp timer set to {0}", LogType.Debug),
      new LogDescriptor(CleanUpRotine, "Executing the Staging CleanUp procedure", LogType.Debug),
      new LogDescriptor(GenericValleroRequestError, "Error sending FinalizeOrder code {0} to valleRo", LogType.Debug),
      new LogDescriptor(OrderNotFound, "Order {0} not found at staging, update not possible", LogType.Debug),
      new LogDescriptor(OrderUpdate, "Updating order {0} to crossBoundary status {1}", LogType.Debug),
      new LogDescriptor(AlreadyRecalled, "Getting order {0} at Staging Area. It is already recalled", LogType.Debug),
      new LogDescriptor(TransferredOrders, "Returning list of transferred orders", LogType.Debug),
      new LogDescriptor(DeleteTransferredOrder, "Order {0} deleted from transferred orders list", LogType.Debug),
      new LogDescriptor(CancelMobileOrder, "Order {0} deleted from staging area", LogType.Debug),
      new LogDescriptor(FinalizeOrder, "FinalizeOrder {0}", LogType.Debug),
      new LogDescriptor(IsOrderAlreadyRecalled, "Checking order already recalled or transferred {0}: {1}", LogType.Debug)
    };

  }
}
