/*
 * Registers the TalvoNoHook_BeforeRoute and ProductionReady commands with the integrator plugin.
 * Each call is forwarded to the running routing extension with the lowest Priority. For
 * BeforeRoute, the payload is taken from the incoming message and deserialized before it is handed
 * on, and the chosen extension's string becomes the command response. At start-up, QueueAreaInfo
 * reads the production name table so that queue ids can later be mapped to production queue types.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Extension.Np6Integrator.Routing.Helpers;
using ZaldeVio.Extension.Np6Integrator.Routing.Parsers;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Extension.Np6Integrator.Routing
{
	public class ErrorCode
	{
		public const int NoError = 0;

		public const int CommandNotExecuted = 1;

		public const int ServerNotFound = 2;

		public const int EmptyPayload = 3;

		public const int AccessDenied = 4;

		public const int InvalidTagId = 5;

		public const int GenericError = 6;

		public const int ServerTimeout = 7;

		public const int PromotionEngineError = 8;

		public const int OffersReportError = 9;

		public const int InvalidSessionId = 10;

		public const int StoreSaleError = 11;

		public const int DataTypeNotFound = 12;

		public const int OffersAlreadyRedeemed = 13;

		public const int OffersInvalidPeriod = 14;

		public const int OffersSignatureMismatch = 15;

		public const int OffersExpired = 16;

		public const int InvalidBusinessDate = 17;
	}

	[Export(typeof(IQueueAreaInfo))]
	public class QueueAreaInfo : IQueueAreaInfo
	{
		public List<ProductionQueue> ProductionQueues { get; set; }

		/// <summary>
		/// Reads id and classname pairs from the production NameTable. Each class name is cut down
		/// to its last dot-separated segment and parsed as ProductionQueueType, and entries that do
		/// not parse are dropped. When no parameters come back, ProductionQueues is left as it was.
		/// </summary>
		public void GetAreaTypes(INp6IntegratorPlugin instance)
		{
			var productionParameters = instance.GetProductionParameters("NameTable", "id", "classname");
			if (productionParameters.Count > 0)
			{
				this.ProductionQueues = productionParameters.Select(delegate(KeyValuePair<string, string> queue) {
					ProductionQueue result = new ProductionQueue {
						Id = queue.Key,
						Type = TryParseValueToQueueTypeEnum(queue.Value)
					};
					return result;
				}).Where<ProductionQueue>(delegate(ProductionQueue queue) {
					return queue.Type.HasValue;
				}).ToList<ProductionQueue>();
			}
		}

		public ProductionQueueType GetQueueType(string queue)
		{
			// Falls back to the enum's default value when the queue id is not listed or has no
			// type.
			ProductionQueueType normal = default(ProductionQueueType);
			ProductionQueue queueType = this.ProductionQueues.Find(delegate(ProductionQueue p) {
				return p.Id == queue;
			});
			if (queueType != null)
			{
				ProductionQueueType? type = queueType.Type;
				if (type.HasValue)
				{
					normal = type.Value;
				}
			}
			return normal;
		}

		/// <summary>
		/// Example: for "A.B.Name" only "Name" is parsed. Enum.TryParse here is case-sensitive and
		/// also accepts numeric text, so "A.7" yields the value 7. Null or empty input returns
		/// null.
		/// </summary>
		private static ProductionQueueType? TryParseValueToQueueTypeEnum(string attribute)
		{
			ProductionQueueType value;
			if (!string.IsNullOrEmpty(attribute) && Enum.TryParse<ProductionQueueType>(attribute.Split(new char[] { '.' }).Last<string>(), out value))
			{
				return new ProductionQueueType?(value);
			}
			return null;
		}
	}

	[Export(typeof(INp6IntegratorExtension))]
	public class RoutingExtension : Np6IntegratorExtensionBase
	{
		public INp6IntegratorPlugin Instance { get; set; }

		/// <summary>
		/// Every exported IRoutingExtension, such as SmartRoutingExtension, is injected here.
		/// </summary>
		[ImportMany]
		internal IEnumerable<IRoutingExtension> Extensions { get; set; }

		[Import]
		public ILogger Logger { get; set; }

		[Import]
		public IQueueAreaInfo QueueAreaInfo { get; set; }

		public const short CmdQueProcessProductionCmd = 0x409;

		public int BeforeRoute(XElement zaldeviomessage, out string response)
		{
			response = string.Empty;
			// Deserialization runs outside the try, so a malformed payload throws to the caller
			// instead of returning 0.
			BeforeRouteHookRequest beforeRouteHookRequest = ZaldeVio.Extension.Np6Integrator.Routing.Parsers.BeforeRouteHookParser.Deserialize(ZaldeVio.Extension.Np6Integrator.Routing.Helpers.ZaldeVioMessageHelper.GetPayload(zaldeviomessage));
			try
			{
				// Sorts by lowest Priority first and skips extensions that are not running;
				// OrderBy is stable, so ties keep their import order.
				var sharp = this.Extensions.OrderBy<IRoutingExtension, int>(x => x.Priority).FirstOrDefault<IRoutingExtension>(p => p.IsRunning);
				if (sharp != null)
				{
					response = sharp.BeforeRoute(beforeRouteHookRequest);
				}
			}
			catch (Exception exception)
			{
				Logger.WriteDebug("BeforeRoute [" + exception.Message + "] [" + exception.StackTrace + "]");
			}
			// Always returns 0; the response stays empty when no extension is running or the call
			// threw.
			return 0;
		}

		public int ProductionReady(XElement zaldeVioMessage, out string response)
		{
			response = string.Empty;

			// Uses the same selection as BeforeRoute but has no catch, so an exception from the
			// extension reaches the caller.
			var sharp = this.Extensions.OrderBy<IRoutingExtension, int>(x => x.Priority).FirstOrDefault<IRoutingExtension>(p => p.IsRunning);
		    if (sharp != null)
		    {
		        response = sharp.ProductionReady(zaldeVioMessage);
            }
		    return 0;
		}

		/// <summary>
		/// The commands are registered before the queue table is read.
		/// </summary>
		public override void OnStarting(INp6IntegratorPlugin instance)
		{
			Instance = instance;
			instance.RegisterZaldeVioCommand("TalvoNoHook_BeforeRoute", BeforeRoute);
            instance.RegisterZaldeVioCommand("ProductionReady", ProductionReady);
			QueueAreaInfo.GetAreaTypes(Instance);
		}

		public override void OnStopping(INp6IntegratorPlugin instance)
		{
			// The same delegates are unregistered, so the commands stop reaching this instance.
			instance.UnregisterZaldeVioCommand("TalvoNoHook_BeforeRoute", BeforeRoute);
            instance.UnregisterZaldeVioCommand("ProductionReady", ProductionReady);
		}

		public override void OnReloading(INp6IntegratorPlugin instance)
		{
		}
	}
}
