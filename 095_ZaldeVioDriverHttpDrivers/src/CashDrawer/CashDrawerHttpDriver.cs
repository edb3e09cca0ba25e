/*
 * Drives a cash drawer through message hubs rather than through the hardware. OpenAsync and
 * GetStatusAsync each publish a request on the CashDrawerDevice topic, addressed by lowercased
 * node and logical name, and await a status-changed reply within configured acknowledgment and
 * response timeouts. OpenDevice subscribes to StatusChanged messages that the device pushes and
 * relays them to the base class's status event. Dispose removes that subscription by topic.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using ZaldeVio.Contracts.PosContracts.CashDrawer;
using ZaldeVio.Contracts.PosContracts.CashDrawer.Messages;
using ZaldeVio.Contracts.PosContracts.CashDrawer.Models;
using ZaldeVio.Driver.HttpDrivers.Configuration;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Tracing;

namespace ZaldeVio.Driver.HttpDrivers.CashDrawer
{
	/// <summary>
	/// Exported for composition as ICashDrawerDriver, and the composition container fills in the
	/// Import properties below.
	/// </summary>
	[Export(typeof (ICashDrawerDriver))]
	public class CashDrawerHttpDriver : CashDrawerDriverBase
	{
		/// <summary>
		/// The timeout values are read again on every request and taken as seconds, so a
		/// DeviceResponseTimeout of 5 becomes TimeSpan.FromSeconds(5.0).
		/// </summary>
		public readonly Config Config = new Config();

		/// <summary>
		/// Lowercased on every read, so request addressing and the subscription filter always use
		/// the same casing. It reads PluginContext, which has no default, so composition must have
		/// run first.
		/// </summary>
		private string NodeName
		{
			get
			{
				return PluginContext.NodeName.ToLower();
			}
		}

		private string ServiceLogicalName
		{
			get
			{
				return PluginContext.ServiceLogicalName.ToLower();
			}
		}

		/// <summary>
		/// Logger and Trace start as empty instances, so logging calls work even without an import.
		/// PluginContext, CachedLog and both hubs start as null and must be imported.
		/// </summary>
		[Import]
		public ILogger Logger { get; set; } = EmptyLogger.Instance;

		[Import]
		public ITrace Trace { get; set; } = EmptyTrace.Instance;

		[Import]
		public IPluginContext PluginContext { get; set; }

		[Import]
		public ICachedLog<CashDrawerStatus> CachedLog { get; set; }

		[Import]
		public IMessageHub MessageHub { get; set; }

		[Import]
		public IRequestResponseMessageHub RequestResponseMessageHub { get; set; }

		/// <summary>
		/// Sends "Open" and returns the Status carried in the reply, not a locally assumed state.
		/// Hub timeouts or failures reach the caller, because nothing is caught here.
		/// </summary>
		public override async Task<CashDrawerStatus> OpenAsync()
		{
			this.Logger.WriteDebug(string.Format("Calling OpenAsync for node [{0}] / logical name [{1}].", this.NodeName, this.ServiceLogicalName), null, "C:\\BuildAgent\\work\\65a64b92bbfe8c2d\\src\\ZaldeVio.Driver.HttpDrivers\\CashDrawer\\CashDrawerHttpDriver.cs", 84);
			CashDrawerRequestMessage openRequest = new CashDrawerRequestMessage("Open", this.NodeName, this.ServiceLogicalName);
			PublishRequestOptions publishRequestOptions = new PublishRequestOptions()
			{
				AcknowledgmentTimeout = TimeSpan.FromSeconds((double) this.Config.DeviceAcknowledgmentTimeout.Value),
				ResponseTimeout = TimeSpan.FromSeconds((double) this.Config.DeviceResponseTimeout.Value)
			};
			CashDrawerStatus status = (await this.RequestResponseMessageHub.PublishRequestAsync<CashDrawerStatusChangedMessage>(openRequest, publishRequestOptions)).Status;
			this.Logger.WriteDebug(string.Format("Successfully called OpenAsync for node [{0}] / logical name [{1}]. Result: {2}", this.NodeName, this.ServiceLogicalName, status), null, "C:\\BuildAgent\\work\\65a64b92bbfe8c2d\\src\\ZaldeVio.Driver.HttpDrivers\\CashDrawer\\CashDrawerHttpDriver.cs", 95);
			return status;
		}

		/// <summary>
		/// The same request and reply as OpenAsync, but with "GetStatus". The tracing happens
		/// before the request, while the result goes to CachedLog keyed by node and logical name.
		/// </summary>
		public override async Task<CashDrawerStatus> GetStatusAsync()
		{
			this.Trace.Write(string.Format("Calling GetStatusAsync for node [{0}] / logical name [{1}].", this.NodeName, this.ServiceLogicalName), "C:\\BuildAgent\\work\\65a64b92bbfe8c2d\\src\\ZaldeVio.Driver.HttpDrivers\\CashDrawer\\CashDrawerHttpDriver.cs", 103);
			CashDrawerRequestMessage getStatusRequest = new CashDrawerRequestMessage("GetStatus", this.NodeName, this.ServiceLogicalName);
			PublishRequestOptions publishRequestOptions = new PublishRequestOptions()
			{
				AcknowledgmentTimeout = TimeSpan.FromSeconds((double) this.Config.DeviceAcknowledgmentTimeout.Value),
				ResponseTimeout = TimeSpan.FromSeconds((double) this.Config.DeviceResponseTimeout.Value)
			};
			CashDrawerStatus cashDrawerStatus = (await this.RequestResponseMessageHub.PublishRequestAsync<CashDrawerStatusChangedMessage>(getStatusRequest, publishRequestOptions)).Status;
			// The message reports only Opened, but the full status object is handed to TryLog
			// alongside it.
			this.CachedLog.TryLog(this.NodeName, this.ServiceLogicalName, cashDrawerStatus, string.Format("Successfully called GetStatusAsync for node [{0}] / logical name [{1}]. Result: {2}", this.NodeName, this.ServiceLogicalName, cashDrawerStatus.Opened));
			return cashDrawerStatus;
		}

		public override void OpenDevice()
		{
			this.Logger.WriteDebug(string.Format("Initializing CashDrawer Driver for node [{0}] / logical name [{1}].", this.NodeName, this.ServiceLogicalName), null, "C:\\BuildAgent\\work\\65a64b92bbfe8c2d\\src\\ZaldeVio.Driver.HttpDrivers\\CashDrawer\\CashDrawerHttpDriver.cs", 123);
			// Limits the subscription to StatusChanged messages for this node and logical name.
			// These are the same lowercased values that address outgoing requests, so replies and
			// pushed updates match.
			var filter = new { NodeName = this.NodeName, LogicalName = this.ServiceLogicalName, Api = "StatusChanged" };
			MessageHub.Subscribe<CashDrawerStatusChangedMessage>(CashDrawerRequestMessage.CashDrawerDeviceTopic, filter, new Action<CashDrawerStatusChangedMessage>(this.OnCashDrawerStatusChangedMessageReceived));
		}

		public override void Dispose()
		{
			// Only the topic is given, with no filter or handler.
			MessageHub.Unsubscribe(CashDrawerRequestMessage.CashDrawerDeviceTopic);
		}

		/// <summary>
		/// Handles status changes pushed by the device. It copies the message's Status into event
		/// args and raises the base class's OnCashDrawerStatusChanged, so listeners also see
		/// changes that no request triggered.
		/// </summary>
		private void OnCashDrawerStatusChangedMessageReceived(CashDrawerStatusChangedMessage cashDrawerStatusChangedMessage)
		{
			this.Logger.WriteDebug(string.Format("Status message received from Cash Drawer for node [{0}] / logical name [{1}]", this.NodeName, this.ServiceLogicalName), null, "C:\\BuildAgent\\work\\65a64b92bbfe8c2d\\src\\ZaldeVio.Driver.HttpDrivers\\CashDrawer\\CashDrawerHttpDriver.cs", 153);
			CashDrawerStatusChangedEventArgs localEventArgs = new CashDrawerStatusChangedEventArgs()
			{
				Status = cashDrawerStatusChangedMessage.Status
			};
			this.OnCashDrawerStatusChanged(localEventArgs);
			this.Logger.WriteDebug(string.Format("Cash drawer status: {0}", cashDrawerStatusChangedMessage.Status.Opened), null, "C:\\BuildAgent\\work\\65a64b92bbfe8c2d\\src\\ZaldeVio.Driver.HttpDrivers\\CashDrawer\\CashDrawerHttpDriver.cs", 161);
		}
	}
}
