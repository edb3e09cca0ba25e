/*
 * Fetches customers and their selected offers from the Multichannel service, caches them in the
 * persistence store under keys built from customer and offer ids, runs or validates their
 * promotion XML through the promotion engine, and redeems them remotely. Offline OfferV2 mobile
 * codes are parsed and checked locally, and one stored OfferV2Data record per code tracks its
 * transaction state so that a redeemed code is refused. OnStart must run first: it starts a timer
 * that replays UnredeemedOffer records left by failed redemptions and an hourly timer that purges
 * old OfferV2 records. Most methods open their own session and wrap foreign exceptions.
 */
namespace ZaldeVio.Plugin.OffersClient
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Xml.Linq;
    using Contracts.PosContracts;
    using Contracts.PosContracts.Exceptions;
    using Contracts.PosContracts.Multichannel;
    using Contracts.PosContracts.Offers;
    using Contracts.PosContracts.OrdersDb;
    using Contracts.PosContracts.Promotion;
    using Contracts.PosContracts.Promotion.PromotionSteps;
    using Framework;
    using Framework.Configuration;
    using Framework.DataPurge;
    using Framework.Exceptions;
    using Framework.InternalServices;
    using Framework.Logging;
    using Framework.Persistence;

    /// <summary>
    /// Exported to MEF as IOffersClient; the DataPurge attribute marks OfferV2Data for the
    /// framework's purge with Term.Short, separately from the hourly OfferV2DataPurge timer this
    /// class starts itself.
    /// </summary>
    [Export(typeof(IOffersClient))]
    [DataPurge(typeof(OfferV2Data), Term.Short)]
    public class OffersClient : OffersClientBase, IDisposable
    {
        [Import]
        private IOrdersDb _ordersDb;
        /// <summary>
        /// Read in two places: RetryRedeemPeriod, in milliseconds, sets the retry timer in OnStart,
        /// and EnableOfflineOffers decides whether EvaluateMobileCode checks OfferV2 codes locally.
        /// </summary>
        public readonly Config Config = new Config();

        /// <summary>
        /// Both constructors give this an EmptyLogger first, so logging calls never hit null even
        /// when no logger is passed or imported.
        /// </summary>
        [Import]
        private ILogger Log { get; set; }

        /// <summary>
        /// Takes every dependency directly instead of through the MEF imports. Any argument may be
        /// null and only the logger gets a fallback, so a missing service fails only when a method
        /// that uses it runs.
        /// </summary>
        public OffersClient(
            IPersistence persistence = null,
            IPromotionEngine promotionEngine = null,
            IOrdersDb ordersDb = null,
            IScheduler scheduler = null,
            ILogger logger = null,
            IMultichannel multichannel = null)
        {
            Persistence = persistence;
            PromotionEngine = promotionEngine;
            _ordersDb = ordersDb;
            Scheduler = scheduler;
            Multichannel = multichannel;
            Log = logger ?? new EmptyLogger();
        }
        
        // Default constructor required by the framework. DO NOT inject attributes here!
        public OffersClient()
        {
            // With this constructor, MEF fills the imported properties after construction,
            // replacing this EmptyLogger with the imported logger.
            Log = new EmptyLogger();
        }

        /// <summary>
        /// Each operation opens and disposes its own session from this store.
        /// StoreUnredeemedOfferAndLogException is the only helper that writes into a session its
        /// caller opened.
        /// </summary>
        [Import]
        public IPersistence Persistence { get; set; }

        [Import]
        public IPromotionEngine PromotionEngine { get; set; }

        /// <summary>
        /// Remote service for customer lookups and redemptions; a TimeoutException from it becomes
        /// ExternalServiceTimeoutException, and other foreign exceptions become
        /// ExternalServiceCommunicationException.
        /// </summary>
        [Import]
        public IMultichannel Multichannel { get; set; }

        /// <summary>
        /// Exposes the descriptor table from Logs, whose entries (RetrieveCustomerError,
        /// RunOfferError, RedeemOfferError and the rest) are the codes passed to Log.Write
        /// throughout this class.
        /// </summary>
        public override IEnumerable<LogDescriptor> LogTable
        {
            get { return Logs.GetTable(); }
        }

        [Import]
        public IScheduler Scheduler { get; set; }

        /// <summary>
        /// Both timers stay null until OnStart creates them; Dispose checks for null and resets
        /// them, so it is harmless before OnStart or when called twice.
        /// </summary>
        internal ITimer RetryRedeemPeriodTimer;
        internal ITimer OfferV2DataPurgeTimer;

        /// <summary>
        /// Needs Scheduler and Persistence set. A RetryRedeemPeriod of 60000 gives a retry tick
        /// every minute; the purge period is fixed at one hour. The customer data version check
        /// runs after both timers are created.
        /// </summary>
        public override void OnStart()
        {
            RetryRedeemPeriodTimer = Scheduler.CreateTimer("RetryRedeemPeriod", RetryRedeem, TimeSpan.FromMilliseconds(Config.RetryRedeemPeriod.Value));
            OfferV2DataPurgeTimer = Scheduler.CreateTimer("OfferV2DataPurge", OfferV2DataPurge, TimeSpan.FromHours(1));
            
            InitializeCustomerData();
        }

        /// <summary>
        /// Runs a one-time reset per data version. A missing CustomerDataVersion document, or one
        /// whose Version is not "1", causes the whole CustomerData collection to be dropped and "1"
        /// to be stored. Example: on an empty database Load returns null, so the collection is
        /// dropped and the version is saved, and every later start returns at the early exit.
        /// </summary>
        private void InitializeCustomerData()
        {
            using (var session = Persistence.OpenSession())
            {
                var storedCustomerDataVersion = session.Load<CustomerDataVersion>("CustomerDataVersion");

                const string customerDataCurrentVersion = "1";

                if (storedCustomerDataVersion != null && storedCustomerDataVersion.Version == customerDataCurrentVersion)
                    return;

                // The drop goes through DbCommands rather than the session and happens before the
                // version is saved, so if SaveChanges fails the drop simply repeats on the next
                // start.
                Persistence.DbCommands.DropCollection<CustomerData>();

                Log.WriteDebug("CustomerData collection dropped (old version)");

                var newCustomerDataVersion = new CustomerDataVersion { Version = customerDataCurrentVersion };

                session.Store(newCustomerDataVersion, "CustomerDataVersion");

                session.SaveChanges();
            }
        }

        public override void OnStop()
        {
        }

        /// <summary>
        /// Calls OnStop, then disposes each timer that exists and clears its field so that a second
        /// Dispose does nothing.
        /// </summary>
        public override void Dispose()
        {
            OnStop();

            if (RetryRedeemPeriodTimer != null)
            {
                RetryRedeemPeriodTimer.Dispose();
                RetryRedeemPeriodTimer = null;
            }

            if (OfferV2DataPurgeTimer != null)
            {
                OfferV2DataPurgeTimer.Dispose();
                OfferV2DataPurgeTimer = null;
            }
        }

        /// <summary>
        /// Cache-first lookup by tag id. A cached CustomerData with a matching TagId is returned
        /// unless ignoreCachedData is true; in that case it is deleted and fresh data is fetched
        /// from Multichannel. The fresh data is always stored, replacing whatever document already
        /// sits under its server-id key.
        /// </summary>
        public override CustomerData RetrieveCustomerInfo(string tagId, bool ignoreCachedData)
        {
            Log.WriteDebug("RetrieveCustomerInfo for TagId: {0}, IgnoreCacheData choice: {1}".Fmt(tagId, ignoreCachedData));

            using (var session = Persistence.OpenSession())
            {
                try
                {
                    // SingleOrDefault gives null when nothing matches but throws when two cached
                    // records share the TagId; that exception lands in the general handler below
                    // and leaves as ExternalServiceCommunicationException.
                    var customerData = session.Query<CustomerData>().SingleOrDefault(_ => _.TagId == tagId);

                    if (customerData != null && ignoreCachedData)
                    {
                        session.Delete(customerData);
                        session.SaveChanges();
                    }
                    else if (customerData != null)
                    {
                        Log.WriteDebug("RetrieveCustomerInfo for TagId: {0} - Retrieved From Cache".Fmt(tagId));

                        return customerData;
                    }

                    customerData = Multichannel.GetCustomerOffersData(tagId);

                    Log.WriteDebug("RetrieveCustomerInfo for TagId: {0} - Retrieved From OffersService".Fmt(tagId));

                    // This key uses ServerId alone, so ServerId 42 gives "CustomerDatas/42". That
                    // is a different document from the per-offer "CustomerDatas/42/{offer}"
                    // records built by BuildCustomerDataID.
                    var dbKey = "CustomerDatas/" + customerData.ServerId;
                    var storedCustomerData = session.Load<CustomerData>(dbKey);

                    // The old document under the key is deleted and committed before the new
                    // object is stored, so the key ends up holding only the freshly fetched data.
                    if (storedCustomerData != null)
                    {
                        session.Delete(storedCustomerData);
                        session.SaveChanges();
                    }

                    session.Store(customerData, dbKey);
                    session.SaveChanges();

                    return customerData;
                }
                catch (TimeoutException exception)
                {
                    // Timeouts are logged with the tag and the cache flag and then surfaced as
                    // ExternalServiceTimeoutException; every other exception goes to the next
                    // handler.
                    Log.Write(Logs.RetrieveCustomerError, tagId, ignoreCachedData, exception.Message);
                    throw new ExternalServiceTimeoutException(exception.Message, exception);
                }
                catch (Exception exception)
                {
                    // Exceptions whose type comes from a contract assembly are rethrown unchanged
                    // so callers can catch them by type; only foreign exceptions are logged and
                    // wrapped.
                    if (IsContractException(exception))
                        throw;
                    
                    Log.Write(Logs.RetrieveCustomerError, tagId, ignoreCachedData, exception.Message);

                    throw new ExternalServiceCommunicationException(exception.Message, exception);
                }
            }
        }

        /// <summary>
        /// Returns true when the exception's exact runtime type is defined in the assembly holding
        /// IPlugin or the one holding IOffersClient. The match is by exact type, so a subclass
        /// defined elsewhere counts as foreign. Both assemblies' type lists are read again on every
        /// call.
        /// </summary>
        private static bool IsContractException(Exception e)
        {
            return typeof(IPlugin).Assembly.GetTypes().Concat(typeof(IOffersClient).Assembly.GetTypes()).Contains(e.GetType());
        }

        /// <summary>
        /// Loads the per-offer cache entry directly by its composite key and returns null when
        /// nothing is stored for the pair; GetOfferSteps depends on that null. Errors are logged
        /// and rethrown without wrapping.
        /// </summary>
        public override CustomerData RetrieveCustomer(int customerId, long offerId)
        {
            Log.WriteDebug("RetrieveCustomer for CustomerId: {0} and OfferId: {1}".Fmt(customerId, offerId));

            using (var session = Persistence.OpenSession())
            {
                try
                {
                    var id = BuildCustomerDataID(customerId, offerId);
                    return session.Load<CustomerData>(id);
                }
                catch (Exception exception)
                {
                    Log.Write(Logs.RetrieveCustomerError, customerId, offerId, exception.Message);
                    throw;
                }
            }
        }

        /// <summary>
        /// Builds the composite key shared by every per-offer cache entry, so customer 7 and offer
        /// 1001 give "CustomerDatas/7/1001". RetrieveCustomerByCode, LocalPreValidation,
        /// RedeemOffer, RegisterOffer and RetrieveCustomer must all use this same form to find each
        /// other's records.
        /// </summary>
        private static readonly Func<int /*customerId*/, long /*offerId*/, string> BuildCustomerDataID = (customerId, offerId) => "CustomerDatas/{0}/{1}".Fmt(customerId, offerId);

        /// <summary>
        /// Called by the hourly timer. It deletes every OfferV2Data whose PersistenceTimestamp is
        /// more than two days before the current local time. PersistLocalDbOfferV2 refreshes that
        /// timestamp on every successful validation, so the age is counted from the most recent
        /// validation of a code.
        /// </summary>
        public virtual void OfferV2DataPurge()
        {
            Log.WriteDebug("Purging dataBase from OfferV2");

            using (var session = Persistence.OpenSession())
            {
                try
                {
                    var oldestTimestampAcceptable = DateTime.Now.AddDays(-2);

                    var query = session.Query<OfferV2Data>().Where(_ => _.PersistenceTimestamp < oldestTimestampAcceptable);

                    // The count is taken by its own query first; when it is zero the method
                    // returns without calling SaveChanges.
                    var count = query.Count();

                    if (count == 0)
                    {
                        Log.WriteDebug("No OfferV2 to purge");
                        return;
                    }

                    // Each runs the query again and marks every match for deletion by its DbKey;
                    // nothing is removed until SaveChanges commits them together.
                    query.Each(e => session.DeleteById(e.DbKey));
                    session.SaveChanges();

                    Log.WriteDebug("Deleted {0} OfferV2(s) older than {1}".Fmt(count.ToString(), oldestTimestampAcceptable));
                }
                catch (TimeoutException exception)
                {
                    Log.WriteDebug("Message: {0}. StackTrace: {1}".Fmt(exception.Message, exception.StackTrace));
                    throw new ExternalServiceTimeoutException(exception.Message, exception);
                }
                catch (Exception exception)
                {
                    if (IsContractException(exception))
                        throw;

                    Log.WriteDebug("Message: {0}. StackTrace: {1}".Fmt(exception.Message, exception.StackTrace));
                    throw new ExternalServiceCommunicationException(exception.Message, exception);
                }
            }
        }

        /// <summary>
        /// Outcome of OfferV2ParseAndValidate. EvaluateMobileCode turns each value into a returned
        /// customer, a typed exception, or a fallback to the Multichannel lookup.
        /// </summary>
        public enum OfferV2ResultCode
        {
            Success = 1,
            BadFormat = 2,
            PromotionIdDoesNotExist = 3,
            OfferAlreadyRedeemed = 4,
            ExpirationReached = 5,
            BeforeValidDate = 6,
            AfterValidDate = 7,
            CorruptedValidDate = 8,
            SignatureMismatch = 9
        }

        /// <summary>
        /// Returns true when no record exists under the code's DbKey or when its state is anything
        /// other than Completed or Redeemed, so a code still in Requested or Selected state passes
        /// validation again.
        /// </summary>
        private bool IsOfferV2AvailableToUseOnDb(OfferV2Data offerV2Data)
        {
            using (var session = Persistence.OpenSession())
            {
                var dbKey = offerV2Data.DbKey;

                try
                {
                    var storedOfferV2 = session.Load<OfferV2Data>(dbKey);

                    if (storedOfferV2 == null)
                    {
                        return true;
                    }

                    var transactionState = storedOfferV2.CurrentTransactionState;

                    if (transactionState == OfferV2Data.TransactionState.Completed
                        || transactionState == OfferV2Data.TransactionState.Redeemed)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                catch (TimeoutException exception)
                {
                    Log.WriteDebug("Message: {0}. StackTrace: {1}".Fmt(exception.Message, exception.StackTrace));
                    throw new ExternalServiceTimeoutException(exception.Message, exception);
                }
                catch (Exception exception)
                {
                    if (IsContractException(exception))
                        throw;

                    Log.WriteDebug("Message: {0}. StackTrace: {1}".Fmt(exception.Message, exception.StackTrace));
                    throw new ExternalServiceCommunicationException(exception.Message, exception);
                }
            }
        }

        /// <summary>
        /// Stores the parsed code under its DbKey with the current time and state Requested,
        /// overwriting any earlier record for that key. Validating a Selected code again therefore
        /// resets it to Requested and restarts its purge age.
        /// </summary>
        private void PersistLocalDbOfferV2(OfferV2Data offerV2Data)
        {
            using (var session = Persistence.OpenSession())
            {
                try
                {
                    offerV2Data.PersistenceTimestamp = DateTime.Now;

                    offerV2Data.CurrentTransactionState = OfferV2Data.TransactionState.Requested;

                    session.Store(offerV2Data, offerV2Data.DbKey);
                    session.SaveChanges();
                }
                catch (TimeoutException exception)
                {
                    Log.WriteDebug("Message: {0}. StackTrace: {1}".Fmt(exception.Message, exception.StackTrace));
                    throw new ExternalServiceTimeoutException(exception.Message, exception);
                }
                catch (Exception exception)
                {
                    if (IsContractException(exception))
                        throw;

                    Log.WriteDebug("Message: {0}. StackTrace: {1}".Fmt(exception.Message, exception.StackTrace));
                    throw new ExternalServiceCommunicationException(exception.Message, exception);
                }
            }
        }

        /// <summary>
        /// Loads the record by id and overwrites its state. It returns false without writing
        /// anything when no record exists, so for offers that never went through OfferV2 validation
        /// the calls from LocalPreValidation and RedeemOffer change nothing.
        /// </summary>
        private bool UpdateStateOnLocalDbOfferV2(string id, OfferV2Data.TransactionState transactionState)
        {
            using (var session = Persistence.OpenSession())
            {
                try
                {
                    var storedOfferV2 = session.Load<OfferV2Data>(id);

                    if (storedOfferV2 == null)
                    {
                        return false;
                    }

                    storedOfferV2.CurrentTransactionState = transactionState;

                    session.Store(storedOfferV2, id);
                    session.SaveChanges();

                    return true;
                }
                catch (TimeoutException exception)
                {
                    Log.WriteDebug("Message: {0}. StackTrace: {1}".Fmt(exception.Message, exception.StackTrace));
                    throw new ExternalServiceTimeoutException(exception.Message, exception);
                }
                catch (Exception exception)
                {
                    if (IsContractException(exception))
                        throw;

                    Log.WriteDebug("Message: {0}. StackTrace: {1}".Fmt(exception.Message, exception.StackTrace));
                    throw new ExternalServiceCommunicationException(exception.Message, exception);
                }
            }
        }

        /// <summary>
        /// Checks run in a fixed order (parse and signature, date consistency, validity window,
        /// stored state, promotion lookup) and the first failure returns at once. Expiry is the
        /// exception: it is only noted and returned at the end, after the code passed every other
        /// check and was persisted. Example: ValidStart day 1, Expiration day 10, ValidEnd day 20,
        /// now day 15 gives ExpirationReached with a Requested record stored.
        /// </summary>
        public OfferV2ResultCode OfferV2ParseAndValidate(string code, out OfferV2Data data)
        {
            var parseResult = OfferV2Data.Parse(code, out data);

            if (parseResult != OfferV2Data.ParseResult.Success)
            {
                Log.WriteDebug("OfferV2 parse error: " + parseResult);

                // BadSignature is the only parse failure told apart; every other parse result maps
                // to BadFormat.
                if (parseResult == OfferV2Data.ParseResult.BadSignature)
                {
                    return OfferV2ResultCode.SignatureMismatch;
                }
                else
                {
                    return OfferV2ResultCode.BadFormat;
                }
            }

            // The dates must satisfy ValidStart <= Expiration <= ValidEnd. Any other order is
            // reported as CorruptedValidDate, with all three timestamps logged.
            if ((data.Expiration < data.ValidStart) || (data.ValidEnd < data.Expiration) || (data.ValidEnd < data.ValidStart))
            {
                var timestampInformations = "ValidStart " + data.ValidStart.ToShortDateString() + " " + data.ValidStart.ToShortTimeString() +
                    " ValidEnd " + data.ValidEnd.ToShortDateString() + " " + data.ValidEnd.ToShortTimeString() +
                    " Expiration " + data.Expiration.ToShortDateString() + " " + data.Expiration.ToShortTimeString();

                Log.WriteDebug("OfferV2 corrupted: " + timestampInformations);

                return OfferV2ResultCode.CorruptedValidDate;
            }

            // One timestamp is read and used for all three date comparisons, so they cannot
            // disagree across a clock tick.
            var nowDateTime = DateTime.Now;

            var resultIfDateIsInvalid = OfferV2ResultCode.Success;

            if (nowDateTime > data.Expiration)
            {
                Log.WriteDebug(nowDateTime.ToString() + " > " + data.Expiration.ToString());

                resultIfDateIsInvalid = OfferV2ResultCode.ExpirationReached;
            }

            // The window checks return immediately and take precedence over expiry, so a code past
            // both Expiration and ValidEnd reports AfterValidDate.
            if (nowDateTime < data.ValidStart)
            {
                Log.WriteDebug(nowDateTime.ToString() + " < " + data.ValidStart.ToString());

                return OfferV2ResultCode.BeforeValidDate;
            }
            else if (nowDateTime > data.ValidEnd)
            {
                Log.WriteDebug(nowDateTime.ToString() + " > " + data.ValidEnd.ToString());

                return OfferV2ResultCode.AfterValidDate;
            }
            else if (!IsOfferV2AvailableToUseOnDb(data))
            {
                Log.WriteDebug("OfferV2 unavailable to use: " + data.DbKey);

                return OfferV2ResultCode.OfferAlreadyRedeemed;
            }

            // The promotion is looked up by its id as text, with kind Offer. The XML is kept on
            // the data so the CustomerData mapped from it carries the promotion, and a null or
            // empty result means the id is unknown.
            data.PromotionXml = PromotionEngine.LoadPromotionByIdAndKind(data.PromotionId.ToString(), PromotionKind.Offer);

            if (string.IsNullOrEmpty(data.PromotionXml))
            {
                Log.WriteDebug("OfferV2 could not find the promotion: " + data.PromotionId);

                return OfferV2ResultCode.PromotionIdDoesNotExist;
            }

            // ATENTION: Here is the DataModificationPoint for OfferV2
            PersistLocalDbOfferV2(data);

            // Reaches here only after persisting, so the value is either Success or
            // ExpirationReached.
            return resultIfDateIsInvalid;
        }

        /// <summary>
        /// Decodes the mobile code with ValleroDataFormat.Parse and checks it locally only when it
        /// is an OFFERV2 payload and EnableOfflineOffers is on. A parse failure, the OFFER type,
        /// the disabled setting, BadFormat, PromotionIdDoesNotExist, CorruptedValidDate and unknown
        /// results all fall through to Multichannel with the original code. A local Success returns
        /// the mapped customer; date, signature, expiry and redeemed failures throw instead of
        /// falling back.
        /// </summary>
        public CustomerData EvaluateMobileCode(string code)
        {
            Log.WriteDebug("RetrieveCustomer for Mobile Code: {0}".Fmt(code));

            ValleroDataFormat valleroDataFormat;
            var operationResult = ValleroDataFormat.Parse(code, out valleroDataFormat);
            Log.WriteDebug("ValleroDataFormat: {0}".Fmt(operationResult));

            if (operationResult == ValleroDataFormat.ParseResult.Success)
            {
                Log.WriteDebug("ValleroDataFormat.Type: {0}".Fmt(valleroDataFormat.Type));

                switch (valleroDataFormat.Type)
                {
                    case ValleroDataFormat.DataType.OFFER:
                        break;
                    case ValleroDataFormat.DataType.OFFERV2:

                        if (!Config.EnableOfflineOffers.Value)
                        {
                            Log.WriteDebug("Unable to redeem offerV2 if this store is not configured to do so, defaulting request to vallero");
                        }
                        else
                        {
                            OfferV2Data offerV2MobileCodeData;

                            // Only the decoded payload is validated, not the whole code.
                            // Validation also stores a Requested record as a side effect whenever
                            // it gets past the promotion lookup.
                            var parseResult = OfferV2ParseAndValidate(valleroDataFormat.Payload, out offerV2MobileCodeData);

                            Log.WriteDebug("OfferV2ParseAndValidate: {0}".Fmt(parseResult));

                            switch (parseResult)
                            {
                                // These three results break out of both switches and end at the
                                // remote lookup below.
                                case OfferV2ResultCode.BadFormat:
                                    break;
                                case OfferV2ResultCode.PromotionIdDoesNotExist:
                                    break;
                                case OfferV2ResultCode.CorruptedValidDate:
                                    break;
                                case OfferV2ResultCode.Success:
                                    return Util.MapOfferV2DataToCustomerData(offerV2MobileCodeData);
                                case OfferV2ResultCode.BeforeValidDate:
                                case OfferV2ResultCode.AfterValidDate:
                                    throw new OfferInvalidPeriodException(offerV2MobileCodeData.DbKey);
                                case OfferV2ResultCode.SignatureMismatch:
                                    throw new OfferSignatureMismatchException();
                                // The exception carries the mapped customer data so that
                                // RetrieveCustomerByCode can still cache the expired offer before
                                // rethrowing.
                                case OfferV2ResultCode.ExpirationReached:
                                    throw new OfferExpiredException(Util.MapOfferV2DataToCustomerData(offerV2MobileCodeData));
                                case OfferV2ResultCode.OfferAlreadyRedeemed:
                                    throw new OffersAlreadyRedeemedException(offerV2MobileCodeData.DbKey);
                                default:
                                    Log.WriteDebug("Unable to determine offerV2 parse error {0}, defaulting and requesting to vallero".Fmt(operationResult));
                                    break;
                            }
                        }

                        break;
                    default:
                        Log.WriteDebug("Unable to determine content type {0}, defaulting and requesting to vallero".Fmt(valleroDataFormat.Type));
                        break;
                }
            }
            else
            {
                Log.WriteDebug("Unable to parse vallero content {0}, defaulting and requesting to vallero".Fmt(operationResult));
            }

            Log.WriteDebug("Request start Multichannel.RetrieveCustomerByMobileCode");

            // The fallback always sends the full original code, not the decoded payload.
            var result = Multichannel.RetrieveCustomerByMobileCode(code);
            Log.WriteDebug("Request end Multichannel.RetrieveCustomerByMobileCode");
            return result;
        }

        /// <summary>
        /// Runs EvaluateMobileCode through the shared cache-and-wrap logic of
        /// RetrieveCustomerByCode, with 6 as the code written to the log on failure.
        /// </summary>
        public override CustomerData RetrieveCustomerByMobileCode(string code)
        {
            Log.WriteDebug("Request start RetrieveCustomerByMobileCode");

            var result = RetrieveCustomerByCode(code, 6, EvaluateMobileCode);

            Log.WriteDebug("Request end RetrieveCustomerByMobileCode");

            return result;
        }

        /// <summary>
        /// Runs the lookup delegate and caches its result under BuildCustomerDataID(customer
        /// ServerId, selected offer ServerId), replacing any earlier document, before returning it.
        /// An OfferExpiredException is caught so that the expired offer's data is still cached,
        /// then thrown again after saving. The outer handlers rethrow it unchanged only when
        /// IsContractException recognizes its type; otherwise it is wrapped like any other error.
        /// </summary>
        private CustomerData RetrieveCustomerByCode(string code, int errorLogCode, Func<string, CustomerData> retrieveCustomerData)
        {
            using (var session = Persistence.OpenSession())
            {
                try
                {
                    Exception offerExpiredException = null;
                    CustomerData customerData;
                    try
                    {
                        customerData = retrieveCustomerData(code);
                    }
                    catch (OfferExpiredException expiredException)
                    {
                        customerData = expiredException.CustomerData;
                        offerExpiredException = expiredException;
                    }

                    const string notAvailable = "(none)";

                    var customerId = customerData.ServerId;
                    // Without a selected offer the ids stay 0 and the XML stays "(none)", so
                    // customer 7 is cached under "CustomerDatas/7/0".
                    long offerId = 0;
                    long promotionId = 0;
                    var promotionXml = notAvailable;

                    var selectedOffer = customerData.SelectedOffer;
                    if (selectedOffer != null)
                    {
                        offerId = selectedOffer.ServerId;
                        promotionId = selectedOffer.PromotionId;
                        promotionXml = selectedOffer.PromotionXml;
                    }

                    Log.WriteDebug("OffersClient - RetrieveCustomerByCode - Got customer data from valleRo. Customer Id: {0}. Offer Id: {1}. Promotion Id: {2}. Promotion XML: {3}".Fmt(customerId, offerId, promotionId, promotionXml));

                    var id = BuildCustomerDataID(customerId, offerId);
                    var storedCustomerData = session.Load<CustomerData>(id);

                    if (storedCustomerData != null)
                    {
                        session.Delete(storedCustomerData);

                        session.SaveChanges();
                    }

                    session.Store(customerData, id);
                    session.SaveChanges();

                    // The rethrow comes only after SaveChanges, so the expired offer's data stays
                    // cached for callers that handle the exception.
                    if (offerExpiredException != null)
                    {
                        throw offerExpiredException;
                    }

                    return customerData;
                }
                catch (TimeoutException exception)
                {
                    Log.Write(errorLogCode, code, exception.Message);
                    Log.WriteDebug("Message: {0}. StackTrace: {1}".Fmt(exception.Message, exception.StackTrace));
                    throw new ExternalServiceTimeoutException(exception.Message, exception);
                }
                catch (Exception exception)
                {
                    if (IsContractException(exception))
                        throw;

                    Log.Write(errorLogCode, code, exception.Message);
                    Log.WriteDebug("Message: {0}. StackTrace: {1}".Fmt(exception.Message, exception.StackTrace));
                    throw new ExternalServiceCommunicationException(exception.Message, exception);
                }
            }
        }

        /// <summary>
        /// Same cache-first flow as RetrieveCustomerInfo, but for CustomerDataWithOffers, and a
        /// cached entry is returned only if it has at least one offer; an entry with an empty offer
        /// list is fetched again. The deletion for ignoreCachedData is committed only by the
        /// SaveChanges that stores the new data, and the new data is stored without an explicit
        /// key.
        /// </summary>
        public override CustomerDataWithOffers RetrieveCustomerInfoWithOffers(string tagId, bool ignoreCachedData)
        {
            Log.WriteDebug("RetrieveCustomerInfo for TagId: {0}, IgnoreCacheData choice: {1}".Fmt(tagId, ignoreCachedData));

            using (var session = Persistence.OpenSession())
            {
                try
                {
                    var customerDataWithOffer = session.Query<CustomerDataWithOffers>().SingleOrDefault(_ => _.TagId == tagId);

                    if (customerDataWithOffer != null && ignoreCachedData)
                    {
                        session.Delete(customerDataWithOffer);
                    }
                    else if (customerDataWithOffer != null && customerDataWithOffer.Offers.Any())
                    {
                        Log.WriteDebug("RetrieveCustomerInfo for TagId: {0} - Retrieved From Cache".Fmt(tagId));

                        return customerDataWithOffer;
                    }

                    customerDataWithOffer = Multichannel.GetCustomerWithOffersData(tagId);

                    Log.WriteDebug("RetrieveCustomerInfo for TagId: {0} - Retrieved From OffersService".Fmt(tagId));

                    session.Store(customerDataWithOffer);
                    session.SaveChanges();

                    return customerDataWithOffer;
                }
                catch (TimeoutException exception)
                {
                    Log.Write(Logs.RetrieveCustomerError, tagId, ignoreCachedData, exception.Message);
                    throw new ExternalServiceTimeoutException(exception.Message, exception);
                }
                catch (Exception exception)
                {
                    if (IsContractException(exception))
                        throw;

                    Log.Write(Logs.RetrieveCustomerError, tagId, ignoreCachedData, exception.Message);

                    throw new ExternalServiceCommunicationException(exception.Message, exception);
                }
            }
        }

        /// <summary>
        /// Pre-validates against the cached customer data, then applies the selected offer's
        /// promotion XML to the request. On rejection it returns a response holding a single
        /// RejectedPromotion instead of calling the engine.
        /// </summary>
        public override PromotionResponse RunOffer(RunOfferRequest runOfferRequest)
        {
            CustomerData customerData;
            var rejectedPromotionCause = LocalPreValidation(runOfferRequest, out customerData);


            if (rejectedPromotionCause != PromotionRejectionCause.None)
                return RejectPromotion(customerData, rejectedPromotionCause);

            return PromotionEngine.ApplyPromotionByPromotionXml(customerData.SelectedOffer.PromotionXml,
                runOfferRequest.PromotionRequest);
        }

        /// <summary>
        /// Same flow as RunOffer, but applies the promotion through the engine's active-promotion
        /// entry point.
        /// </summary>
        public override PromotionResponse RunActiveOffer(RunOfferRequest runOfferRequest)
        {
            CustomerData customerData;
            var rejectedPromotionCause = LocalPreValidation(runOfferRequest, out customerData);
            if (rejectedPromotionCause != PromotionRejectionCause.None)
                return RejectPromotion(customerData, rejectedPromotionCause);

            return PromotionEngine.ApplyActivePromotionByPromotionXml(customerData.SelectedOffer.PromotionXml,
                runOfferRequest.PromotionRequest);
        }

        /// <summary>
        /// Sends a one-element list holding the selected offer's XML and returns the first summary
        /// item; ElementAt(0) throws ArgumentOutOfRangeException if the engine returns no items.
        /// </summary>
        public override OfferSummaryItem ValidateOffer(RunOfferRequest runOfferRequest)
        {
            CustomerData customerData;
            var rejectedPromotionCause = LocalPreValidation(runOfferRequest, out customerData);
            if (rejectedPromotionCause != PromotionRejectionCause.None)
                return RejectPromotion(rejectedPromotionCause, customerData);

            var offerSummaryItems = PromotionEngine.ValidateOffer(
                new List<string> { customerData.SelectedOffer.PromotionXml }, runOfferRequest.PromotionRequest);
            return offerSummaryItems.ElementAt(0);
        }

        /// <summary>
        /// Marks the OfferV2 record Selected, loads the cached CustomerData for the pair, checks
        /// the participant restaurants and redemption mode, and sets the request kind to Offer. It
        /// returns None only when every check passes. Every exception, including the
        /// OffersInvalidTagIdException thrown for a missing record, leaves wrapped in
        /// ExternalServiceCommunicationException because this handler has no contract check.
        /// </summary>
        private PromotionRejectionCause LocalPreValidation(RunOfferRequest runOfferRequest, out CustomerData customerData)
        {
            customerData = null;

            Log.WriteDebug("RunOffer for CustomerId: {0}".Fmt(runOfferRequest.CustomerId));

            using (var session = Persistence.OpenSession())
            {
                try
                {
                    // The OfferV2 key takes the offer id cast to int, while the CustomerData key
                    // below takes it as long.
                    string id = OfferV2Data.GetDbKey(runOfferRequest.CustomerId, (int)runOfferRequest.OfferId);
                    // The state changes to Selected before the customer data is even loaded, so it
                    // happens even when a later check rejects the offer.
                    UpdateStateOnLocalDbOfferV2(id, OfferV2Data.TransactionState.Selected);

                    id = BuildCustomerDataID(runOfferRequest.CustomerId, runOfferRequest.OfferId);
                    customerData = session.Load<CustomerData>(id);

                    if (customerData == null)
                    {
                        Log.Write(Logs.CustomerOfferNotFound, runOfferRequest.CustomerId, runOfferRequest.OfferId);
                        throw new OffersInvalidTagIdException("Could not find customer offer. Customer Id={0}, Offer Id={1}".Fmt(runOfferRequest.CustomerId, runOfferRequest.OfferId));
                    }

                    var promotionRequest = runOfferRequest.PromotionRequest;

                    // A null or empty list allows every store; otherwise StoreId must equal an
                    // entry, so a list of 101 and 205 accepts store 205 and rejects store 300.
                    var participantRestaurants = customerData.SelectedOffer.ParticipantRestaurants;
                    if (participantRestaurants != null && participantRestaurants.Length > 0)
                    {
                        if (!participantRestaurants.Any(e => e == promotionRequest.State.StoreId))
                        {
                            Log.WriteDebug(
                                "RunOffer for CustomerId: {0} and OfferId: {1} - Promotion rejected due storeId {2} is not among participant restaurants."
                                    .Fmt(runOfferRequest.CustomerId, runOfferRequest.OfferId,
                                        promotionRequest.State.StoreId));
                            return PromotionRejectionCause.OfferNotAllowedAtThisRestaurant;
                        }
                    }

                    // Reads redemptionMode from the root element of the promotion XML, with
                    // OnOrder as the fallback when the attribute is absent. If the text does not
                    // parse, TryParse writes the enum's zero value rather than OnOrder.
                    var redemptionMode = RedemptionMode.OnOrder;
                    Enum.TryParse(XElement.Parse(customerData.SelectedOffer.PromotionXml)
                        .GetAttribute("redemptionMode", redemptionMode.ToString()), out redemptionMode);

                    // OnOrderTotal offers are rejected while the sale status is exactly
                    // "InProgress", so they can only run once the sale has left that state.
                    if (redemptionMode == RedemptionMode.OnOrderTotal &&
                        promotionRequest.State.Sale.SaleStatus == "InProgress")
                    {
                        Log.WriteDebug("RunOffer cannot runOnTotal since the order is not");
                        return PromotionRejectionCause.ConditionNotMet;
                    }

                    // Kind is set on the caller's request object itself, so the engine receives it
                    // marked as an offer.
                    promotionRequest.Kind = PromotionKind.Offer;
                    return PromotionRejectionCause.None;
                }
                catch (Exception exception)
                {
                    Log.WriteDebug("Error on RunOffer", exception);
                    Log.Write(Logs.RunOfferError, runOfferRequest.CustomerId, runOfferRequest.OfferId, exception.Message);
                    throw new ExternalServiceCommunicationException(exception.Message, exception);
                }
            }
        }

        /// <summary>
        /// Builds a response holding one RejectedPromotion from the selected offer;
        /// ShortDescription fills both Name and ShortDescription. customerData is never null here,
        /// because LocalPreValidation throws before rejecting when the record is missing.
        /// </summary>
        private static PromotionResponse RejectPromotion(CustomerData customerData, PromotionRejectionCause promotionRejectionCause)
        {
            return new PromotionResponse
            {
                RejectedPromotions =
                {
                    new RejectedPromotion
                        {
                            Id = customerData.SelectedOffer.PromotionId,
                            Name = customerData.SelectedOffer.ShortDescription,
                            ShortDescription = customerData.SelectedOffer.ShortDescription,
                            LongDescription = customerData.SelectedOffer.LongDescription,
                            Causes = new List<string> {promotionRejectionCause.ToString()},
                            PromotionRejectionCause = promotionRejectionCause
                        }
                }
            };
        }

        /// <summary>
        /// Overload for ValidateOffer; the swapped parameter order is what separates it from the
        /// PromotionResponse version.
        /// </summary>
        private static OfferSummaryItem RejectPromotion(PromotionRejectionCause promotionRejectionCause, CustomerData customerData)
        {
            return new OfferSummaryItem
            {
                PromotionId = customerData.SelectedOffer.PromotionId,
                RejectionCause = promotionRejectionCause.ToString()
            };
        }

        /// <summary>
        /// Finds the cached CustomerData by ServerId with Single, outside the try, so zero or
        /// several matches throw unwrapped. A successful remote redemption sets Redeemed on the
        /// selected offer; a failure queues an UnredeemedOffer for RetryRedeem. In both cases the
        /// finally block commits the change.
        /// </summary>
        public override void RedeemCustomerSelectedOffer(int customerId, bool overriden = false)
        {
            Log.WriteDebug("RedeemCustomerSelectedOffer for CustomerId: {0} - Overriden choice: {1}".Fmt(customerId, overriden));

            using (var session = Persistence.OpenSession())
            {
                var customerData = session.Query<CustomerData>().Single(_ => _.ServerId == customerId);
                try
                {
                    Multichannel.RedeemOffers(new RedeemOffersParameters
                    {
                        CustomerId = customerId, OffersId = new[] { customerData.SelectedOffer.ServerId },
                        Overriden = overriden, RedeemOffersInfo = new[] {new RedeemOfferInfo { OfferId = customerData.SelectedOffer.ServerId, GenericCouponCode = customerData.SelectedOffer.GenericCouponCode}}
                    });

                    customerData.SelectedOffer.Redeemed = true;

                    Log.WriteDebug("RedeemCustomerSelectedOffer for CustomerId: {0} - Success".Fmt(customerId));
                }
                catch (TimeoutException exception)
                {
                    StoreUnredeemedOfferAndLogException(customerId, overriden, session, customerData, exception);
                    throw new ExternalServiceTimeoutException(exception.Message, exception);
                }
                catch (Exception exception)
                {
                    if (IsContractException(exception))
                        throw;

                    StoreUnredeemedOfferAndLogException(customerId, overriden, session, customerData, exception);

                    throw new ExternalServiceCommunicationException(exception.Message, exception);
                }
                finally
                {
                    // SaveChanges runs on every path, including rethrown contract exceptions, so a
                    // queued retry is committed before the wrapped exception leaves the method.
                    session.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Adds the retry record to the caller's session without saving it; the caller's finally
        /// block commits it. Only the customer, offer, override flag and coupon code are kept,
        /// which is all RetryRedeem needs to repeat the call.
        /// </summary>
        private void StoreUnredeemedOfferAndLogException(int customerId, bool overriden, IPersistenceSession session, CustomerData customerData, Exception exception)
        {
            session.Store(new UnredeemedOffer
            {
                CustomerId = customerId,
                OfferId = customerData.SelectedOffer.ServerId,
                Overriden = overriden,
                GenericCouponCode = customerData.SelectedOffer.GenericCouponCode
            });

            Log.Write(Logs.RedeemOfferError, customerId, customerData.SelectedOffer.ServerId, exception.Message);
        }

        /// <summary>
        /// Marks the OfferV2 record Redeemed first, so the code is refused by later validation even
        /// if the remote call fails. When no cached CustomerData exists for the pair it returns
        /// quietly after that change. A successful remote call deletes the cached record; a failure
        /// keeps it and queues a retry.
        /// </summary>
        public override void RedeemOffer(int customerId, long offerId, bool overriden = false)
        {
            // Convert.ToInt32 throws OverflowException for an offer id outside the int range,
            // before any state has changed.
            string offerV2DBKey = OfferV2Data.GetDbKey(customerId, Convert.ToInt32(offerId));
            // ATENTION: Here is the DataModificationPoint for OfferV2
            UpdateStateOnLocalDbOfferV2(offerV2DBKey, OfferV2Data.TransactionState.Redeemed);

            Log.WriteDebug("RedeemOffer for CustomerId: {0} and OfferId: {1} - Overriden choice: {2}".Fmt(customerId, offerId, overriden));
            using (var session = Persistence.OpenSession())
            {
                var id = BuildCustomerDataID(customerId, offerId);
                var customerData = session.Load<CustomerData>(id);
                if (customerData == null)
                    return;

                try
                {
                    Multichannel.RedeemOffers(new RedeemOffersParameters
                    {
                        CustomerId = customerData.ServerId, OffersId = new[] { customerData.SelectedOffer.ServerId },
                        Overriden = overriden, RedeemOffersInfo = new[]
                        {
                            new RedeemOfferInfo
                            {
                                OfferId = customerData.SelectedOffer.ServerId,
                                GenericCouponCode = customerData.SelectedOffer.GenericCouponCode
                            }
                        }
                    });

                    session.Delete(customerData);
                    Log.WriteDebug("RedeemOffer for CustomerId: {0} and OfferId: {1} - Success".Fmt(customerId, offerId));
                }
                catch (TimeoutException exception)
                {
                    StoreUnredeemedOfferAndLogException(customerId, overriden, session, customerData, exception);
                    throw new ExternalServiceTimeoutException(exception.Message, exception);
                }
                catch (Exception exception)
                {
                    if (IsContractException(exception))
                        throw;

                    StoreUnredeemedOfferAndLogException(customerId, overriden, session, customerData, exception);

                    throw new ExternalServiceCommunicationException(exception.Message, exception);
                }
                finally
                {
                    session.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Stores a minimal CustomerData holding only the ids and promotion XML under the composite
        /// key, replacing any existing document. This lets RunOffer, ValidateOffer, GetOfferSteps
        /// and RedeemOffer work without a prior code lookup. Errors are logged with the XML and
        /// rethrown unwrapped.
        /// </summary>
        public override void RegisterOffer(int customerId, long offerId, string promotionXml)
        {
            var customerData = new CustomerData
                {
                    Id = customerId,
                    ServerId = customerId,
                    SelectedOffer = new OfferData {Id = offerId, ServerId = offerId, PromotionXml = promotionXml},
                };

            var id = BuildCustomerDataID(customerId, offerId);

            try
            {
                using (var session = Persistence.OpenSession())
                {
                    var storedCustomerData = session.Load<CustomerData>(id);

                    if (storedCustomerData != null)
                    {
                        session.Delete(storedCustomerData);

                        session.SaveChanges();
                    }

                    session.Store(customerData, id);
                    session.SaveChanges();
                }
            }
            catch (Exception exception)
            {
                Log.Write(Logs.RegisterOfferError, customerId, offerId, promotionXml, exception.Message);
                throw;
            }
        }

        /// <summary>
        /// Kept only for the interface: it logs and returns an empty OffersReport element whose
        /// only content is the businessDay attribute, so businessDay 5 yields OffersReport with
        /// businessDay="5". posId is not used.
        /// </summary>
        [Obsolete("Deprecated CreateOffersReport on offersclient")]
        public override string CreateOffersReport(int businessDay, int posId = 0)
        {
            Log.WriteDebug("Deprecated CreateOffersReport on offersclient");

            return new XElement("OffersReport", new XAttribute("businessDay", businessDay)).ToString();
        }

        /// <summary>
        /// Always reports success without contacting Multichannel or the store.
        /// </summary>
        public override bool Ping()
        {
            return true;
        }

        /// <summary>
        /// Returns the steps parsed from the cached offer's promotion XML, or an empty list when no
        /// entry exists for the pair; errors from RetrieveCustomer propagate.
        /// </summary>
        public override IEnumerable<PromotionStep> GetOfferSteps(long offerId, int customerId)
        {
            var customerData = RetrieveCustomer(customerId, offerId);

            if (customerData != null)
                return PromotionEngine.GetPromotionStepsFromXml(customerData.SelectedOffer.PromotionXml);

            Log.WriteDebug("There is no retrieved customer that matches OfferID: {0} and CustomerID: {1}".Fmt(offerId, customerId));

            return new List<PromotionStep>();
        }

        /// <summary>
        /// Called by the retry timer. All queued UnredeemedOffer records are loaded into a list
        /// first, so deletions inside the loop do not disturb enumeration. Each record is sent to
        /// Multichannel on its own; a success marks it for deletion, and a failure is logged and
        /// kept for the next tick without stopping the loop. One SaveChanges at the end commits
        /// every deletion.
        /// </summary>
        public virtual void RetryRedeem()
        {
            using (var session = Persistence.OpenSession())
            {
                var unredeemedOffers = session.Query<UnredeemedOffer>().ToList();
                if (unredeemedOffers.Any())
                {
                    Log.WriteDebug("RetryRedeemOffers");
                }
                foreach (var offer in unredeemedOffers)
                {
                    try
                    {
                        Multichannel.RedeemOffers(new RedeemOffersParameters
                        {
                            CustomerId = offer.CustomerId, OffersId = new[] { offer.OfferId },
                            Overriden = offer.Overriden, RedeemOffersInfo = new[]
                            {
                                new RedeemOfferInfo
                                {
                                    OfferId = offer.OfferId,
                                    GenericCouponCode = offer.GenericCouponCode
                                }
                            }
                        });
                        session.Delete(offer);
                    }
                    catch (Exception exception)
                    {
                        Log.Write(Logs.RetryRedeemError, offer.CustomerId, exception.Message);
                    }
                }
                session.SaveChanges();
            }
        }
    }
}
