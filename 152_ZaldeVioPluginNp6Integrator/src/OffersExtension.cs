/*
 * Connects named commands from the NP6 integrator host to the offers client. Each handler reads
 * parameters from an incoming XElement message, calls into offers code, and returns an
 * OffersOperationExecutionStatus value as an int. The out response holds either serialized data or
 * an error text, so callers must check the int before treating response as XML or JSON. The
 * constructor builds the name-to-delegate list. OnStarting stores the host instance, registers
 * every pair, merges offers configuration and starts a background serializer warm-up, and
 * OnStopping unregisters the same pairs. Configuration merging applies only on nodes that have WAY
 * or FOE services and an enabled store-wide Offers flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.PosContracts.Offers;
using ZaldeVio.Contracts.PosContracts.Exceptions;
using System.Globalization;
using ZaldeVio.Contracts.PosContracts.Promotion;
using System.Xml.Serialization;
using ZaldeVio.Contracts.PosContracts.Promotion.PromotionSteps;
using System.Diagnostics;
using ZaldeVio.Contracts.PosContracts.Multichannel;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Configuration;
using System.Runtime;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Exceptions;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using ZaldeVio.Framework.GenericContracts;
using System.Threading.Tasks;

namespace ZaldeVio.Plugin.Np6Integrator
{
	[Export(typeof(INp6IntegratorExtension))]
	[RequirePluginAttribute("OffersClient")]
	[RequirePluginAttribute("PromotionEngine")]
	[Np6MinimunVersion("23.6.0.0")]
	internal partial class OffersExtension : Np6IntegratorExtensionBase
	{   
		/// <summary>
		/// Command name and handler pairs, built once in the constructor. OnStarting registers
		/// exactly these pairs and OnStopping unregisters them, so a handler added here is exposed
		/// with no other change. Because this is a list, a repeated name is not rejected here.
		/// </summary>
		internal readonly IList<KeyValuePair<string, ZaldeVioCommand>> Commands;
		/// <summary>
		/// Host plugin captured in OnStarting and null until then. MergeConfiguration and
		/// IsOffersEnabled dereference it, so neither may run before OnStarting assigns it.
		/// </summary>
		private INp6IntegratorPlugin _instance = null;

		/// <summary>
		/// Set by MEF composition, not by this class; every handler except RetrieveCustomerByCode
		/// calls into it.
		/// </summary>
		[Import]
		internal IOffersClient OffersClient { get; set; }

		[Import]
		internal IPromotionEngine PromotionEngine { get; set; }

		/// <summary>
		/// Used only by MergeConfiguration to add plugins to the topology.
		/// </summary>
		[Import]
		public IMicrokernel Microkernel { get; set; }

		[Import]
		public ILogger Logger { get; set; }

		/// <summary>
		/// Read and written in MergeConfiguration to push the store-wide Offers overrides into the
		/// OffersClient section.
		/// </summary>
		[Import]
		public IConfigurationManager ConfigurationManager { get; set; }

		[Import]
		public IMultichannel Multichannel { get; set; }

		public OffersExtension()
		{
			// MEF sets imported properties after the constructor finishes, so this EmptyLogger
			// keeps Logger non-null until the import replaces it.
			Logger = new EmptyLogger();
			// Each method group becomes a delegate bound to this instance, and the string key is
			// the command name the host dispatches on.
			Commands = new List<KeyValuePair<string, ZaldeVioCommand>>
			{
				new KeyValuePair<string, ZaldeVioCommand>("RetrieveCustomerInfo", RetrieveCustomerInfo),
				new KeyValuePair<string, ZaldeVioCommand>("RetrieveCustomer", RetrieveCustomer),
				new KeyValuePair<string, ZaldeVioCommand>("RetrieveCustomerByMobileCode", RetrieveCustomerByMobileCode),
				new KeyValuePair<string, ZaldeVioCommand>("RetrieveCustomerByValleroRandomCode", RetrieveCustomerByValleroRandomCode),
				new KeyValuePair<string, ZaldeVioCommand>("RedeemOffer", RedeemOffer),
				new KeyValuePair<string, ZaldeVioCommand>("RegisterOffer", RegisterOffer),
				new KeyValuePair<string, ZaldeVioCommand>("RetrieveCustomerInfoWithOffers", RetrieveCustomerInfoWithOffers),
				new KeyValuePair<string, ZaldeVioCommand>("RunOffer", RunOffer),
				new KeyValuePair<string, ZaldeVioCommand>("ValidateOffer", ValidateOffer),
				new KeyValuePair<string, ZaldeVioCommand>("RedeemCustomerSelectedOffer", RedeemCustomerSelectedOffer),
				new KeyValuePair<string, ZaldeVioCommand>("GetOfferSteps", GetOfferSteps),
				new KeyValuePair<string, ZaldeVioCommand>("RunActiveOffer", RunActiveOffer)
			};
		}

		/// <summary>
		/// Both parses run before the try and there is no catch-all. A missing or malformed
		/// customerId (FormatException, or OverflowException above int.MaxValue), a bad overriden
		/// value, or any exception type not listed below therefore escapes to the caller instead of
		/// becoming a status code. Error texts here are not logged.
		/// </summary>
		private int RedeemCustomerSelectedOffer(XElement zaldeviomessage, out string response)
		{
			Logger.WriteDebug("[Obsolete] RedeemCustomerSelectedOffer: Deprecated due support to valleRo Silver Solution.");
			Logger.WriteDebug("OffersExtension.RedeemCustomerSelectedOffer - Received request: " + zaldeviomessage.ToString(SaveOptions.DisableFormatting));

			// The invariant culture keeps digit parsing independent of the machine locale, so "42"
			// always gives 42.
			int customerId = int.Parse(zaldeviomessage.GetMessageParameter("customerId"), CultureInfo.InvariantCulture);
			// bool.Parse accepts "True" or "False" in any letter case, with surrounding
			// whitespace, and throws FormatException on anything else, such as "1" or "yes".
			bool overriden = bool.Parse(zaldeviomessage.GetMessageParameter("overriden", bool.FalseString));
			// Stays empty on success, since the redemption call returns nothing to pass back.
			response = string.Empty;

			try
			{
				OffersClient.RedeemCustomerSelectedOffer(customerId, overriden);
			}
			catch (OffersAccessDeniedException ex)
			{
				response = "Error on RedeemCustomerSelectedOffer. Access Denied: {0}".Fmt(ex.Message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusAccessDenied;
			}
			catch (OffersInvalidSessionIdException ex)
			{
				response = "Error on RedeemCustomerSelectedOffer. Invalid Session Id: {0}".Fmt(ex.Message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusInvalidSessionId;
			}
			catch (System.ServiceModel.EndpointNotFoundException ex)
			{
				response = "Error on RedeemCustomerSelectedOffer. Server not found: {0}".Fmt(ex.Message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusErrorOffersUnavailable;
			}
			catch (MultichannelOffersServerException ex)
			{
				response = "Error on RedeemCustomerSelectedOffer. Generic error: {0}".Fmt(ex.Message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusErroGenericError;
			}
			catch (ExternalServiceCommunicationException ex)
			{
				response = "Error on RedeemCustomerSelectedOffer. Command not executed on OffersClient plugin: {0}".Fmt(ex.Message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusErrorNotExecuted;
			}

			return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusOk;
		}

		/// <summary>
		/// Unlike RedeemCustomerSelectedOffer, parsing sits inside the try and a final catch-all
		/// exists, so no exception reaches the caller. Bad input such as offerId="abc" ends as
		/// OffersOperationExecutionStatusErrorNotExecuted, with the message and the full request
		/// text in response. Every error path logs that response at debug level.
		/// </summary>
		private int RedeemOffer(XElement message, out string response)
		{
			Logger.WriteDebug("OffersExtension.RedeemOffer - Received request: " + message.ToString(SaveOptions.DisableFormatting));

			response = string.Empty;

			try
			{
				int customerId = int.Parse(message.GetMessageParameter("customerId"), CultureInfo.InvariantCulture);
				// offerId is a long while customerId is an int. An offerId of 3000000000 parses
				// here, but the same digits as customerId throw OverflowException and land in the
				// catch-all.
				long offerId = long.Parse(message.GetMessageParameter("offerId"), CultureInfo.InvariantCulture);
				bool overriden = bool.Parse(message.GetMessageParameter("overriden", bool.FalseString));

				OffersClient.RedeemOffer(customerId, offerId, overriden);
			}
			catch (OffersAccessDeniedException ex)
			{
				// Fmt with the XElement inserts its XML text, so the whole request is echoed back
				// in the error response and the log.
				response = "Error on RedeemOffer. Access Denied: {0} Request: {1}".Fmt(ex.Message, message);
				Logger.WriteDebug(response);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusAccessDenied;
			}
			catch (OffersInvalidSessionIdException ex)
			{
				response = "Error on RedeemOffer. Invalid Session Id: {0} Request: {1}".Fmt(ex.Message, message);
				Logger.WriteDebug(response);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusInvalidSessionId;
			}
			catch (System.ServiceModel.EndpointNotFoundException ex)
			{
				response = "Error on RedeemOffer. Server not found: {0} Request: {1}".Fmt(ex.Message, message);
				Logger.WriteDebug(response);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusErrorOffersUnavailable;
			}
			catch (MultichannelOffersServerException ex)
			{
				response = "Error on RedeemOffer. Generic error: {0} Request: {1}".Fmt(ex.Message, message);
				Logger.WriteDebug(response);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusErroGenericError;
			}
			catch (ExternalServiceCommunicationException ex)
			{
				response = "Error on RedeemOffer. Command not executed on OffersClient plugin: {0} Request: {1}".Fmt(ex.Message, message);
				Logger.WriteDebug(response);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusErrorNotExecuted;
			}
			catch (Exception ex)
			{
				// The catch-all comes last so the specific handlers above take precedence. It
				// reuses the not-executed status, so parse or payload errors cannot be told apart
				// from plugin communication failures by the code alone.
				response = "Error on RedeemOffer. {0} Request: {1}".Fmt(ex.Message, message);
				Logger.WriteDebug(response);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusErrorNotExecuted;
			}

			return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusOk;
		}

		/// <summary>
		/// Registers an offer for a customer together with a payload carried base64-encoded in the
		/// Payload element and decoded to UTF-8 text before the client call. Status mapping,
		/// logging and the catch-all match RedeemOffer.
		/// </summary>
		private int RegisterOffer(XElement message, out string response)
		{
			Logger.WriteDebug("OffersExtension.RegisterOffer - Received request: " + message.ToString(SaveOptions.DisableFormatting));

			response = string.Empty;

			try
			{
				int customerId = int.Parse(message.GetMessageParameter("customerId"), CultureInfo.InvariantCulture);
				long offerId = long.Parse(message.GetMessageParameter("offerId"), CultureInfo.InvariantCulture);
				// Convert.FromBase64String throws FormatException on invalid input, such as a
				// length that is not a multiple of four or stray characters; that error lands in
				// the catch-all. Every four base64 characters give up to three bytes. The bytes
				// are then read as UTF-8, so text in another encoding arrives altered rather than
				// failing.
				string offersPayloadString = Encoding.UTF8.GetString(Convert.FromBase64String(message.GetElement("Payload")));

				OffersClient.RegisterOffer(customerId, offerId, offersPayloadString);
			}
			catch (OffersAccessDeniedException ex)
			{
				response = "Error on RegisterOffer. Access Denied: {0} Request: {1}".Fmt(ex.Message, message);
				Logger.WriteDebug(response);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusAccessDenied;
			}
			catch (OffersInvalidSessionIdException ex)
			{
				response = "Error on RegisterOffer. Invalid Session Id: {0} Request: {1}".Fmt(ex.Message, message);
				Logger.WriteDebug(response);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusInvalidSessionId;
			}
			catch (System.ServiceModel.EndpointNotFoundException ex)
			{
				response = "Error on RegisterOffer. Server not found: {0} Request: {1}".Fmt(ex.Message, message);
				Logger.WriteDebug(response);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusErrorOffersUnavailable;
			}
			catch (MultichannelOffersServerException ex)
			{
				response = "Error on RegisterOffer. Generic error: {0} Request: {1}".Fmt(ex.Message, message);
				Logger.WriteDebug(response);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusErroGenericError;
			}
			catch (ExternalServiceCommunicationException ex)
			{
				response = "Error on RegisterOffer. Command not executed on OffersClient plugin: {0} Request: {1}".Fmt(ex.Message, message);
				Logger.WriteDebug(response);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusErrorNotExecuted;
			}
			catch (Exception ex)
			{
				response = "Error on RegisterOffer. {0} Request: {1}".Fmt(ex.Message, message);
				Logger.WriteDebug(response);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusErrorNotExecuted;
			}

			return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusOk;
		}

		/// <summary>
		/// Deserializes a RunOfferRequest from the message and returns the client result as XML.
		/// Any failure, whether a missing element, a deserialization error or the client call
		/// itself, yields OffersOperationExecutionStatusErgo with the error text in response. The
		/// elapsed time covers parsing, the call and serialization, and it is logged only on
		/// success.
		/// </summary>
		private int RunOffer(XElement zaldeviomessage, out string response)
		{
			var timer = Stopwatch.StartNew();

			XmlSerializer serializer = new XmlSerializer(typeof(RunOfferRequest));
			XElement xmlInnerPayload = null;

			try
			{
				// The Payload element's text is itself an XML document, so it is parsed a second
				// time. DescendantsAndSelf finds RunOfferRequest whether it is the root of that
				// inner document or nested inside it. First() throws InvalidOperationException
				// when Payload or RunOfferRequest is absent, and the catch turns that into the
				// error status.
				xmlInnerPayload = XElement.Parse(zaldeviomessage.Descendants("Payload").First().Value).DescendantsAndSelf("RunOfferRequest").First();

				// CreateReader starts at the located element, so any wrapper around
				// RunOfferRequest in the inner document is not seen by the serializer.
				var offerRequest = (RunOfferRequest)serializer.Deserialize(xmlInnerPayload.CreateReader());
				response = OffersClient.RunOffer(offerRequest).ToXml();
			}
			catch (Exception ex)
			{
				response = "Error on RunOffer. {0} Request: {1}".Fmt(ex.Message, zaldeviomessage);
				Logger.WriteDebug(response);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusErgo;
			}

			// Reached only when the whole try succeeded, so xmlInnerPayload is non-null here and
			// response holds the serialized result.
			string offersRequest = xmlInnerPayload.ToString(SaveOptions.DisableFormatting);
			Logger.WriteDebug("RunOffer took {0} ms.\n    Promotion Request: {1}\n    Promotion Response: {2}".Fmt(timer.ElapsedMilliseconds, offersRequest, response));

			return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusOk;
		}

		/// <summary>
		/// Same extraction, timing and error mapping as RunOffer, but the deserialized request goes
		/// to RunActiveOffer on the client; the success response is again XML.
		/// </summary>
		private int RunActiveOffer(XElement zaldeviomessage, out string response)
		{
			var timer = Stopwatch.StartNew();

			XmlSerializer serializer = new XmlSerializer(typeof(RunOfferRequest));
			XElement xmlInnerPayload = null;

			try
			{
				xmlInnerPayload = XElement.Parse(zaldeviomessage.Descendants("Payload").First().Value).DescendantsAndSelf("RunOfferRequest").First();

				var offerRequest = (RunOfferRequest)serializer.Deserialize(xmlInnerPayload.CreateReader());
				response = OffersClient.RunActiveOffer(offerRequest).ToXml();
			}
			catch (Exception ex)
			{
				response = "Error on RunOffer. {0} Request: {1}".Fmt(ex.Message, zaldeviomessage);
				Logger.WriteDebug(response);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusErgo;
			}

			string offersRequest = xmlInnerPayload.ToString(SaveOptions.DisableFormatting);
			Logger.WriteDebug("RunOffer took {0} ms.\n    Promotion Request: {1}\n    Promotion Response: {2}".Fmt(timer.ElapsedMilliseconds, offersRequest, response));

			return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusOk;
		}

		/// <summary>
		/// Uses the same request extraction as RunOffer, but serializes the validation result with
		/// ToJson. Callers of this command must therefore parse JSON on success, not XML.
		/// </summary>
		private int ValidateOffer(XElement zaldeviomessage, out string response)
		{
			var timer = Stopwatch.StartNew();

			XmlSerializer serializer = new XmlSerializer(typeof(RunOfferRequest));
			XElement xmlInnerPayload = null;

			try
			{
				xmlInnerPayload = XElement.Parse(zaldeviomessage.Descendants("Payload").First().Value).DescendantsAndSelf("RunOfferRequest").First();

				var offerRequest = (RunOfferRequest)serializer.Deserialize(xmlInnerPayload.CreateReader());
				response = OffersClient.ValidateOffer(offerRequest).ToJson();
			}
			catch (Exception ex)
			{
				response = "Error on ValidateOffer. {0} Request: {1}".Fmt(ex.Message, zaldeviomessage);
				Logger.WriteDebug(response);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusErgo;
			}

			string offersRequest = xmlInnerPayload.ToString(SaveOptions.DisableFormatting);
			Logger.WriteDebug("ValidateOffer took {0} ms.\n    Promotion Request: {1}\n    Promotion Response: {2}".Fmt(timer.ElapsedMilliseconds, offersRequest, response));

			return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusOk;
		}

		/// <summary>
		/// Looks up customer data by tag and returns it as XML. The bool parse runs before the try
		/// and there is no catch-all, so a malformed ignoreCachedData value or any exception type
		/// not listed propagates to the caller. Each listed offers exception maps to its own
		/// status, without logging.
		/// </summary>
		private int RetrieveCustomerInfo(XElement zaldeviomessage, out string response)
		{
			Logger.WriteDebug("[Obsolete] RetrieveCustomerInfo: Deprecated due support to valleRo Silver Solution.");
			
			// The tag text is passed to the client unchecked, even when empty.
			string tag = zaldeviomessage.GetMessageParameter("tagId");
			bool ignoreCachedData = bool.Parse(zaldeviomessage.GetMessageParameter("ignoreCachedData", bool.TrueString));
			response = string.Empty;

			try
			{
				CustomerData sessionInfo = OffersClient.RetrieveCustomerInfo(tag, ignoreCachedData);

				response = sessionInfo.ToXml();
			}
			catch (MultichannelOffersServerException ex)
			{
				response = "Error on RetrieveCustomerInfo. Generic error: {0}".Fmt(ex.Message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusErroGenericError;
			}
			catch (OffersAccessDeniedException ex)
			{
				response = "Error on RetrieveCustomerInfo. Access Denied: {0}".Fmt(ex.Message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusAccessDenied;
			}
			catch (OffersInvalidSessionIdException ex)
			{
				response = "Error on RetrieveCustomerInfo. Invalid Session Id: {0}".Fmt(ex.Message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusInvalidSessionId;
			}
			catch (OffersInvalidTagIdException ex)
			{
				response = "Error on RetrieveCustomerInfo. Invalid Tag Id: {0}".Fmt(ex.Message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusInvalidTagId;
			}
			catch (OffersAlreadyRedeemedException ex)
			{
				response = "Error on RetrieveCustomerInfo. Offer Already Redeemed: {0}".Fmt(ex.Message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusExpiredOrAlreadyRedeemed;
			}
			catch (OfferInvalidPeriodException ex)
			{
				response = "Error on RetrieveCustomerInfo. Offer out of valid period: {0}".Fmt(ex.Message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusInvalidPeriod;
			}
			catch (OfferSignatureMismatchException ex)
			{
				response = "Error on RetrieveCustomerInfo. Offer signature mismatch: {0}".Fmt(ex.Message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusSignatureMismatch;
			}
			catch (OfferExpiredException ex)
			{
				response = "Error on RetrieveCustomerInfo. Offer issue expired: {0}".Fmt(ex.Message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusExpired;
			}
			catch (OffersInvalidLoyaltyCardException ex)
			{
				response = "Error on RetrieveCustomerInfo. Invalid Loyalty Card Id: {0}".Fmt(ex.Message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusInvalidLoyaltyCard;
			}
			catch (OffersInactiveLoyaltyCardException ex)
			{
				response = "Error on RetrieveCustomerInfo. Invalid Loyalty Card Id: {0}".Fmt(ex.Message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusInactiveLoyaltyCard;
			}
			catch (OffersInvalidRewardException ex)
			{
				response = "Error on RetrieveCustomerInfo. Invalid Reward Id: {0}".Fmt(ex.Message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusInvalidRewardId;
			}
			catch (System.ServiceModel.EndpointNotFoundException ex)
			{
				response = "Error on RetrieveCustomerInfo. Server not found: {0}".Fmt(ex.Message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusErrorOffersUnavailable;
			}
			catch (ExternalServiceCommunicationException ex)
			{
				response = "Error on RetrieveCustomerInfo. Command not executed on OffersClient plugin: {0}".Fmt(ex.Message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusErrorNotExecuted;
			}

			return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusOk;
		}

		/// <summary>
		/// Fetches customer data for a customer id and an offer id and returns it as XML. There is
		/// no try block, so parse failures and client exceptions propagate to the dispatcher
		/// instead of becoming status codes. These parses use the current culture, whereas the
		/// redeem and register handlers use the invariant culture.
		/// </summary>
		private int RetrieveCustomer(XElement message, out string response)
		{
			response = string.Empty;
			int customerId = int.Parse(message.GetMessageParameter("customerId"));
			long offerId = long.Parse(message.GetMessageParameter("offerId"));

			var customerData = OffersClient.RetrieveCustomer(customerId, offerId);

			response = customerData.ToXml();

			return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusOk;
		}

		/// <summary>
		/// Shared body for code-based lookups. The caller supplies the lookup delegate, and
		/// methodName only labels error texts: methodName "X" with an access-denied failure gives
		/// "Error on X. Access Denied: ...". Reading the code is inside the try, and a final
		/// catch-all means nothing escapes. The period, signature, expiry, loyalty card and reward
		/// branches return without logging, unlike the rest.
		/// </summary>
		private int RetrieveCustomerByCode(XElement message, Func<string, CustomerData> retrieveByCodeHandler, string methodName, out string response)
		{
			response = string.Empty;

			try
			{
				string code = message.GetMessageParameter("code");
				// The raw code text goes to the delegate unvalidated, so every check on its
				// content happens in the delegate.
				CustomerData customerData = retrieveByCodeHandler(code);

				response = customerData.ToXml();
			}
			catch(MultichannelOffersServerException ex)
			{
				response = "Error on {0}. Generic error: {1} Request: {2}".Fmt(methodName, ex.Message, message);
				Logger.WriteDebug(response);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusErroGenericError;
			}
			catch (OffersAccessDeniedException ex)
			{
				response = "Error on {0}. Access Denied: {1} Request: {2}".Fmt(methodName, ex.Message, message);
				Logger.WriteDebug(response);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusAccessDenied;
			}
			catch (OffersInvalidSessionIdException ex)
			{
				response = "Error on {0}. Invalid Session Id: {1} Request: {2}".Fmt(methodName, ex.Message, message);
				Logger.WriteDebug(response);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusInvalidSessionId;
			}
			catch (OffersInvalidTagIdException ex)
			{
				response = "Error on {0}. Invalid Tag Id: {1} Request: {2}".Fmt(methodName, ex.Message, message);
				Logger.WriteDebug(response);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusInvalidTagId;
			}
			catch (OffersAlreadyRedeemedException ex)
			{
				response = "Error on {0}. Offer Already Redeemed: {1} Request: {2}".Fmt(methodName, ex.Message, message);
				Logger.WriteDebug(response);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusExpiredOrAlreadyRedeemed;
			}
			catch (OfferInvalidPeriodException ex)
			{
				response = "Error on {0}. Offer out of valid period: {1} Request: {2}".Fmt(methodName, ex.Message, message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusInvalidPeriod;
			}
			catch (OfferSignatureMismatchException ex)
			{
				response = "Error on {0}. Offer signature mismatch: {1} Request: {2}".Fmt(methodName, ex.Message, message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusSignatureMismatch;
			}
			catch (OfferExpiredException ex)
			{
				response = "Error on {0}. Offer issue expired: {1} Request: {2}".Fmt(methodName, ex.Message, message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusExpired;
			}
			catch (OffersInvalidLoyaltyCardException ex)
			{
				response = "Error on {0}. Invalid Loyalty Card Id: {1} Request: {2}".Fmt(methodName, ex.Message, message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusInvalidLoyaltyCard;
			}
			catch (OffersInactiveLoyaltyCardException ex)
			{
				response = "Error on {0}. Invalid Loyalty Card Id: {1} Request: {2}".Fmt(methodName, ex.Message, message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusInactiveLoyaltyCard;
			}
			catch (OffersInvalidRewardException ex)
			{
				response = "Error on {0}. Invalid Reward Id: {1} Request: {2}".Fmt(methodName, ex.Message, message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusInvalidRewardId;
			}
			catch (System.ServiceModel.EndpointNotFoundException ex)
			{
				response = "Error on {0}. Server not found: {1} Request: {2}".Fmt(methodName, ex.Message, message);
				Logger.WriteDebug(response);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusErrorOffersUnavailable;
			}
			catch(ExternalServiceCommunicationException ex)
			{
				response = "Error on {0}. Command not executed on OffersClient plugin: {1} Request: {2}".Fmt(methodName, ex.Message, message);
				Logger.WriteDebug(response);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusErrorNotExecuted;
			}
			catch(Exception ex)
			{
				response = "Error on {0}. {1} Request: {2}".Fmt(methodName, ex.Message, message);
				Logger.WriteDebug(response);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusErrorNotExecuted;
			}

			return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusOk;
		}

		/// <summary>
		/// Tag-based lookup like RetrieveCustomerInfo, but it returns CustomerDataWithOffers
		/// serialized as XML. The exception list is the same, with no catch-all and no logging, and
		/// the bool parse again runs outside the try.
		/// </summary>
		private int RetrieveCustomerInfoWithOffers(XElement zaldeviomessage, out string response)
		{
			Logger.WriteDebug("Obsolete: Deprecated due support to valleRo Silver Solution.");

			string tag = zaldeviomessage.GetMessageParameter("tagId");
			bool ignoreCachedData = bool.Parse(zaldeviomessage.GetMessageParameter("ignoreCachedData", bool.TrueString));
			response = string.Empty;

			try
			{
				CustomerDataWithOffers sessionInfo = OffersClient.RetrieveCustomerInfoWithOffers(tag, ignoreCachedData);

				response = sessionInfo.ToXml();
			}
			catch (MultichannelOffersServerException ex)
			{
				response = "Error on RetrieveCustomerInfoWithOffers. Generic error: {0}".Fmt(ex.Message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusErroGenericError;
			}
			catch (OffersAccessDeniedException ex)
			{
				response = "Error on RetrieveCustomerInfoWithOffers. Access Denied: {0}".Fmt(ex.Message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusAccessDenied;
			}
			catch (OffersInvalidSessionIdException ex)
			{
				response = "Error on RetrieveCustomerInfoWithOffers. Invalid Session Id: {0}".Fmt(ex.Message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusInvalidSessionId;
			}
			catch (OffersInvalidTagIdException ex)
			{
				response = "Error on RetrieveRetrieveCustomerInfoWithOffersCustomerInfo. Invalid Tag Id: {0}".Fmt(ex.Message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusInvalidTagId;
			}
			catch (OffersAlreadyRedeemedException ex)
			{
				response = "Error on RetrieveCustomerInfoWithOffers. Offer Already Redeemed: {0}".Fmt(ex.Message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusExpiredOrAlreadyRedeemed;
			}
			catch (OfferInvalidPeriodException ex)
			{
				response = "Error on RetrieveCustomerInfo. Offer out of valid period: {0}".Fmt(ex.Message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusInvalidPeriod;
			}
			catch (OfferSignatureMismatchException ex)
			{
				response = "Error on RetrieveCustomerInfoWithOffers. Offer signature mismatch: {0}".Fmt(ex.Message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusSignatureMismatch;
			}
			catch (OfferExpiredException ex)
			{
				response = "Error on RetrieveCustomerInfoWithOffers. Offer issue expired: {0}".Fmt(ex.Message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusExpired;
			}
			catch (OffersInvalidLoyaltyCardException ex)
			{
				response = "Error on RetrieveCustomerInfoWithOffers. Invalid Loyalty Card Id: {0}".Fmt(ex.Message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusInvalidLoyaltyCard;
			}
			catch (OffersInactiveLoyaltyCardException ex)
			{
				response = "Error on RetrieveCustomerInfoWithOffers. Invalid Loyalty Card Id: {0}".Fmt(ex.Message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusInactiveLoyaltyCard;
			}
			catch (OffersInvalidRewardException ex)
			{
				response = "Error on RetrieveCustomerInfoWithOffers. Invalid Reward Id: {0}".Fmt(ex.Message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusInvalidRewardId;
			}
			catch (System.ServiceModel.EndpointNotFoundException ex)
			{
				response = "Error on RetrieveCustomerInfoWithOffers. Server not found: {0}".Fmt(ex.Message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusErrorOffersUnavailable;
			}
			catch (ExternalServiceCommunicationException ex)
			{
				response = "Error on RetrieveCustomerInfoWithOffers. Command not executed on OffersClient plugin: {0}".Fmt(ex.Message);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusErrorNotExecuted;
			}

			return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusOk;
		}

		/// <summary>
		/// Returns an offer's promotion steps for a customer as JSON. The parameter names read here
		/// are "OfferID" and "CustomerID", which differ in case from the "offerId" and "customerId"
		/// names read by the other handlers.
		/// </summary>
		private int GetOfferSteps(XElement zaldeviomessage, out string response)
		{
			var timer = Stopwatch.StartNew();
			const string offerIdParam = "OfferID";
			const string customerIdParam = "CustomerID";

			string offerIdParamValue = zaldeviomessage.GetMessageParameter(offerIdParam);
			string customerIdParamValue = zaldeviomessage.GetMessageParameter(customerIdParam);
			long offerId;
			int customerId;
			// Every bad name is collected before failing, so a single response reports all invalid
			// parameters at once.
			List<string> invalidParams = new List<string>();

			// TryParse uses the current culture and returns false on null, empty, non-numeric or
			// out-of-range text. For example, OfferID="abc" with CustomerID="7" leaves
			// invalidParams as [OfferID]; with both bad, the response lists "OfferID,CustomerID".
			if (!long.TryParse(offerIdParamValue, out offerId))
			{
				invalidParams.Add(offerIdParam);
			}

			if (!int.TryParse(customerIdParamValue, out customerId))
			{
				invalidParams.Add(customerIdParam);
			}

			// Validate incoming parameters
			if (invalidParams.Any())
			{
				response = "Error on GetOfferSteps. The following parameters are invalid: " + string.Join(",", invalidParams) + ". Please, check the NP# message.";
				Logger.WriteDebug(response);
				return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusInvalidInput;
			}

			// Reached only with both ids parsed. This call is not wrapped, so a client exception
			// propagates to the caller.
			IEnumerable<PromotionStep> offerSteps = OffersClient.GetOfferSteps(offerId, customerId);

			response = offerSteps.ToJson();
			// The log records the raw parameter strings rather than the parsed numbers, with the
			// time measured from method entry.
			Logger.WriteDebug("GetOfferSteps took {0} ms.\n    {1}: {2}\n    {3}: {4}\n    Steps Response: {5}".Fmt(timer.ElapsedMilliseconds, offerIdParam, offerIdParamValue, customerIdParam, customerIdParamValue, response));

			return (int)OffersOperationExecutionStatus.OffersOperationExecutionStatusOk;
		}

		/// <summary>
		/// Merges Offers specific Configuration into the NpOs#
		/// </summary>
		private void MergeConfiguration()
		{
			// If the feature is not enabled, skipping the configuration.
			if (!IsOffersEnabled())
			{
				return;
			}
			
			// Convert.ToBoolean on a string accepts "True" or "False" in any letter case and
			// throws FormatException otherwise. A misspelled isFailoverEnabled value therefore
			// aborts the merge and, with it, OnStarting.
			bool failoverMode = Convert.ToBoolean(_instance.GetConfigurationParam("Store.wide", "Offers", "isFailoverEnabled", bool.FalseString));

			if (failoverMode)
			{
				Logger.WriteDebug("Loading Offers feature with failover options enabled.");
			}

			// When a node is running alone, it needs to keep the offers client plugin running.
			PluginTopologyOptions runAlone = new PluginTopologyOptions(true, false, true);
			// In failover, the WAY is a PassiveNode while the FOE is always running.
			PluginTopologyOptions mainMode = failoverMode ? new PluginTopologyOptions(false, true, true) : runAlone;
			
			// These four calls run before the OffersClient section check, so the plugins are added
			// even when that section is missing. OffersClient, Np6ViewAdapter and OrdersDb follow
			// the failover choice through mainMode, while PromotionEngine always gets the
			// run-alone options.
			Microkernel.AddPluginOnTopology("ZaldeVio.Plugin.OffersClient.dll", null, true, mainMode);
			Microkernel.AddPluginOnTopology("ZaldeVio.Plugin.PromotionEngine.dll", null, true, runAlone);
			Microkernel.AddPluginOnTopology("ZaldeVio.Plugin.Np6ViewAdapter.dll", null, false, mainMode);
			Microkernel.AddPluginOnTopology("ZaldeVio.Plugin.OrdersDb.dll", null, false, mainMode);

			//Merge Offers Client configuration.
			Section offersClientSection = ConfigurationManager.ReadSection("OffersClient");

			if (offersClientSection == null)
			{
				Logger.WriteDebug("[Offers Extension] Section [OffersClient] not found on Configuration Manager");
				return;
			}

			// A List over the section's parameters gives the Find lookups used below.
			var parameters = new List<Parameter>(offersClientSection.Parameters);

			// If the retry value is not configured, skip the override and uses the value configured in OffersClient.
			string offersRetryPeriod = _instance.GetConfigurationParam("Store.wide", "Offers", "RetryRedeemPeriod", string.Empty);

			// A blank or whitespace-only store value keeps the RetryRedeemPeriod configured in
			// OffersClient. A parameter missing from the section is not created.
			if (!string.IsNullOrWhiteSpace(offersRetryPeriod))
			{
				Parameter retryPeriodOption = parameters.Find(x => x.Name == "RetryRedeemPeriod");

				if (retryPeriodOption != null)
				{
					retryPeriodOption.ValueString = offersRetryPeriod;
				}
			}

			// Unlike the retry period, this value is written whenever the parameter exists, with
			// bool.TrueString given as the default for the store-wide lookup.
			Parameter offlineOffersOption = parameters.Find(x => x.Name == "EnableOfflineOffers");

			if (offlineOffersOption != null)
			{
				offlineOffersOption.ValueString = _instance.GetConfigurationParam("Store.wide", "Offers", "EnableOfflineOffers", bool.TrueString);
			}

			// Reached only when the section was found, and it runs once after both overrides have
			// been applied to the parameters.
			ConfigurationManager.UpdateSection(offersClientSection, false, true, true);
		}

		/// <summary>
		/// Check if the feature is enabled and the Nps is a WAY or FOE.
		/// </summary>
		private bool IsOffersEnabled()
		{
			// Either service type is enough to continue. With both absent, offers stay off
			// whatever isEnabled says.
			var firstWAY = _instance.GetServices("WAY").FirstOrDefault();
			var firstFOE = _instance.GetServices("FOE").FirstOrDefault();

			if (firstWAY == null && firstFOE == null)
			{
				Logger.WriteDebug("[Offers Extension] FOE or WAY services not detected, Offers will not run in this node.");
				return false;
			}

			// This string comparison ignores letter case, so "true", "True" or "TRUE" enables
			// offers. The default bool.FalseString ("False") never matches, so a missing
			// parameter means disabled.
			if (string.Equals(_instance.GetConfigurationParam("Store.wide", "Offers", "isEnabled", bool.FalseString), bool.TrueString, StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}

			Logger.WriteDebug("[Offers Extension] Parameter [isEnabled] on section [Offers] on configuration [Store.wide] not true");

			return false;
		}

		/// <summary>
		/// Asynchronous task to create the caches of serializers. The purpose of this is to execute before the earliest usage of the serializers.
		/// </summary>
		private void InitializeSerializersCacheTask()
		{
			// Runs on a thread-pool task started by OnStarting, so neither its duration nor any
			// exception it throws affects the start sequence. Each ToXml call on a fresh instance
			// is made only for its side effect; the output is discarded.
			Stopwatch timer = new Stopwatch();
			timer.Start();

			new PromotionResponse().ToXml();

			// Offers data results out of the promotion engine, since we bypass it for offers
			// related command, must be serialized here as well.
			new CustomerData().ToXml();

			//GetSessionInfo / (Msg: Offers GetData, Res: Not Handled)
			new CustomerDataWithOffers().ToXml();

			//RunOffer request / (Msg: Offers PromotionEngine.RunOffers, Res: Not Handled)
			new RunOfferRequest().ToXml();

			timer.Stop();
			Logger.WriteDebug("OffersExtension - Cache of serializers took: {0} ms".Fmt(timer.ElapsedMilliseconds));
		}

		#region INp6IntegratorExtensionBase members

		public override void OnStarting(INp6IntegratorPlugin instance)
		{
			// Must be assigned first, because MergeConfiguration and IsOffersEnabled read services
			// and configuration through _instance.
			_instance = instance;

			// Commands are registered before configuration is merged. They therefore stay
			// available when IsOffersEnabled returns false, when the merge returns early, or when
			// it throws.
			Commands.ForEach(cmd => instance.RegisterZaldeVioCommand(cmd.Key, cmd.Value));

			//Configuration
			MergeConfiguration();

			// Not awaited: OnStarting returns at once and the warm-up may still be running when
			// the first commands arrive.
			TaskEx.Run(() => { InitializeSerializersCacheTask(); });
		}

		public override void OnStopping(INp6IntegratorPlugin instance)
		{
			// Uses the instance passed in rather than _instance, together with the same delegate
			// objects created in the constructor, so each unregistration matches a pair registered
			// in OnStarting.
			Commands.ForEach(cmd => instance.UnregisterZaldeVioCommand(cmd.Key, cmd.Value));
		}

		#endregion
	}
}
