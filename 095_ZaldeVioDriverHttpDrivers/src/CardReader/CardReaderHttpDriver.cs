/*
 * Drives a card reader through the message hub. OpenDevice subscribes to status-change messages on
 * the device topic, filtered by this plugin's lowercased node and logical names, and each matching
 * message is raised as a status-changed event; Dispose removes that subscription. Reading,
 * finalizing and status queries each publish a request naming the operation and await a status
 * reply. Acknowledgment and response timeouts for those requests come from Config, in seconds.
 * Status events only arrive after OpenDevice has run.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using ZaldeVio.Contracts.CardReader;
using ZaldeVio.Contracts.CardReader.Messages;
using ZaldeVio.Contracts.CardReader.Models;
using ZaldeVio.Driver.HttpDrivers.Configuration;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Driver.HttpDrivers.CardReader
{
	[Export(typeof (ICardReaderDriver))]
	public class CardReaderHttpDriver : CardReaderDriverBase
	{
		/// <summary>
		/// Timeout values are read from here on every request.
		/// </summary>
		public readonly Config Config = new Config();

		[Import] public IPluginContext PluginContext { get; set; }

		[Import] public ILogger Logger { get; set; }

		[Import] public IMessageHub MessageHub { get; set; }

		[Import] public IRequestResponseMessageHub RequestResponseMessageHub { get; set; }

		/// <summary>
		/// Computed from PluginContext on each access, so the import must be set before any call
		/// uses it.
		/// </summary>
		private string NodeName => PluginContext.NodeName.ToLower();

		private string ServiceLogicalName => PluginContext.ServiceLogicalName.ToLower();

		public CardReaderHttpDriver()
		{
			// Gives Logger a non-null value until the import sets it, so debug calls before
			// composition do not fail.
			Logger = EmptyLogger.Instance;
		}

		public override void OpenDevice()
		{
			Logger.WriteDebug($"Calling OpenDevice for node [{NodeName}] / logical name [{ServiceLogicalName}].");
			// The anonymous filter's member names match the message fields it is matched against.
			var filter = new
			{
				NodeName, ServiceLogicalName, MessageName = "StatusChanged"
			};
			// Only messages whose node name, logical name and message name equal all three filter
			// values reach the handler.
			MessageHub.Subscribe<CardReaderStatusChangedMessage>(CardReaderRequestMessage.CardReaderDeviceTopic, filter, OnCardReaderStatusChangedMessageReceived);
		}

		public override void Dispose()
		{
			// Unsubscribing by topic removes the subscription made in OpenDevice.
			MessageHub.Unsubscribe(CardReaderRequestMessage.CardReaderDeviceTopic);
		}

		private void OnCardReaderStatusChangedMessageReceived(CardReaderStatusChangedMessage cardReaderStatusChangedMessage)
		{
			Logger.WriteDebug($"Status message received from CardReader for node [{NodeName}] / logical name [{ServiceLogicalName}], status: " + "Enabled: " + cardReaderStatusChangedMessage.Status.Enabled);
			// Passes the received status unchanged to the base class, which raises the
			// status-changed event.
			OnCardReaderStatusChanged(new CardReaderStatusChangedEventArgs()
			{
				Status = cardReaderStatusChangedMessage.Status
			});
		}

		public override async Task<CardReaderStatus> ReadCardDataAsync()
		{
			Logger.WriteDebug($"Calling ReadCardDataAsync for node [{NodeName}] / logical name [{ServiceLogicalName}].");
			// A DeviceAcknowledgmentTimeout value of 5 gives the device 5 seconds to acknowledge;
			// the reply is read as a status-changed message and only its Status is returned.
			CardReaderStatusChangedMessage reader = await RequestResponseMessageHub.PublishRequestAsync<CardReaderStatusChangedMessage>(new CardReaderRequestMessage("ReadCardData", NodeName, ServiceLogicalName), new PublishRequestOptions()
			{
				AcknowledgmentTimeout = TimeSpan.FromSeconds((double) Config.DeviceAcknowledgmentTimeout.Value),
				ResponseTimeout = TimeSpan.FromSeconds((double) Config.DeviceResponseTimeout.Value)
			});
			Logger.WriteDebug($"Successfully called ReadCardDataAsync for node [{NodeName}] / logical name [{ServiceLogicalName}]. Result: {reader.Status.OperationSuccess}");
			return reader.Status;
		}

		public override async Task<CardReaderStatus> FinalizeReadCardDataAsync()
		{
			Logger.WriteDebug($"Calling FinalizeReadCardDataAsync for node [{NodeName}] / logical name [{ServiceLogicalName}].");
			// Same request pattern as ReadCardDataAsync, with the operation name changed.
			CardReaderStatusChangedMessage reader = await RequestResponseMessageHub.PublishRequestAsync<CardReaderStatusChangedMessage>(new CardReaderRequestMessage("FinalizeReadCardData", NodeName, ServiceLogicalName), new PublishRequestOptions()
			{
				AcknowledgmentTimeout = TimeSpan.FromSeconds((double) Config.DeviceAcknowledgmentTimeout.Value),
				ResponseTimeout = TimeSpan.FromSeconds((double) Config.DeviceResponseTimeout.Value)
			});
			Logger.WriteDebug($"Successfully called FinalizeReadCardDataAsync for node [{NodeName}] / logical name [{ServiceLogicalName}]. Result: {reader.Status.OperationSuccess}");
			return reader.Status;
		}

		public override async Task<CardReaderStatus> GetStatusAsync()
		{
			Logger.WriteDebug($"Calling GetStatusAsync for node [{NodeName}] / logical name [{ServiceLogicalName}].");
			// Queries the device directly instead of waiting for a pushed status message.
			CardReaderStatusChangedMessage reader = await RequestResponseMessageHub.PublishRequestAsync<CardReaderStatusChangedMessage>(new CardReaderRequestMessage("GetStatus", NodeName, ServiceLogicalName), new PublishRequestOptions()
			{
				AcknowledgmentTimeout = TimeSpan.FromSeconds((double) Config.DeviceAcknowledgmentTimeout.Value),
				ResponseTimeout = TimeSpan.FromSeconds((double) Config.DeviceResponseTimeout.Value)
			});
			Logger.WriteDebug($"Successfully called GetStatusAsync for node [{NodeName}] / logical name [{ServiceLogicalName}]. Result: {reader.Status.OperationSuccess}");
			return reader.Status;
		}
	}
}
