/*
 * Routes customer, favourites, offer, checkout-coupon and generic requests to a prioritised chain
 * of channel providers and returns the first response that reports it has processed the request.
 * Providers are built lazily by matching the imported factories, grouped by contract name, against
 * the configured channel types, and each configured channel's parameters are passed to the
 * providers made for it. The provider array is shared state: OnLoad builds it, a configuration
 * change disposes and rebuilds it, and every request reads it. Failures while building are
 * collected and logged as summaries, while failures while serving a request are captured per
 * provider and rethrown only when no provider processes it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.PosContracts.CheckoutCoupon;
using ZaldeVio.Contracts.PosContracts.Multichannel;
using ZaldeVio.Contracts.PosContracts.Multichannel.Exceptions;
using ZaldeVio.Contracts.PosContracts.Offers;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.Multichannel.Configuration;
using ZaldeVio.Plugin.Multichannel.Extensions;
using ZaldeVio.Plugin.Multichannel.Utility;
using static ZaldeVio.Contracts.PosContracts.Multichannel.Logs;

namespace ZaldeVio.Plugin.Multichannel
{
    public class Multichannel : MultichannelBase
    {
        /// <summary>
        /// Contract names, channel types, parameter keys and type-name lists all use this comparer,
        /// so "Mail" and "MAIL" count as the same channel.
        /// </summary>
        private static readonly StringComparer IgnoreCase = StringComparer.InvariantCultureIgnoreCase;

        private readonly MultichannelConfiguration _configuration;

        private readonly ResettableLazy<IChannelProvider[]> _lazyChannelProviders;

        /// <summary>
        /// Defaults let the class work before or without composition: with no factories, building
        /// the providers only logs NoChannelProviderFactory and yields an empty array.
        /// </summary>
        public Multichannel()
        {
            Logger = EmptyLogger.Instance;
            ChannelProviderFactories = new IChannelProviderFactory[0];

            _configuration = new MultichannelConfiguration();
            _lazyChannelProviders = new ResettableLazy<IChannelProvider[]>(ChannelProvidersFactory);

            // After this subscription a configuration change rebuilds the providers, but only once
            // they have been built at least once.
            _configuration.SectionChanged += OnConfigurationChanged;
        }

        [Import]
        public ILogger Logger { get; set; }

        /// <summary>
        /// The composition container fills this with every exported factory, replacing the empty
        /// default; factory order here decides provider priority within a channel.
        /// </summary>
        [ImportMany]
        public IChannelProviderFactory[] ChannelProviderFactories { get; set; }

        public MultichannelConfiguration Configuration
        {
            get { return _configuration; }
        }

        /// <summary>
        /// The first read builds the array through ChannelProvidersFactory if OnLoad has not done
        /// so already.
        /// </summary>
        public IChannelProvider[] ChannelProviders
        {
            get { return _lazyChannelProviders.Value; }
        }

        public override IEnumerable<LogDescriptor> LogTable
        {
            get { return Logs.LogTable; }
        }

        public override void OnLoad()
        {
            _lazyChannelProviders.Initialize();
        }

        /// <summary>
        /// Like the other forwarding members, this hands the call to RunForProviders and unwraps
        /// the typed Response of the first provider that processed it.
        /// </summary>
        public override CustomerInfo GetCustomerData(string userName)
        {
            return RunForProviders(provider => provider.GetCustomerData(userName)).Response;
        }

        public override CustomerFavorites GetFavorites(string userName)
        {
            return RunForProviders(provider => provider.GetFavorites(userName)).Response;
        }

        public override CustomerData GetCustomerOffersData(string tagId)
        {
            return RunForProviders(provider => provider.GetCustomerOffersData(tagId)).Response;
        }

        public override CustomerDataWithOffers GetCustomerWithOffersData(string tagId)
        {
            return RunForProviders(provider => provider.GetCustomerWithOffersData(tagId)).Response;
        }

        public override CustomerData RetrieveCustomerByMobileCode(string code)
        {
            return RunForProviders(provider => provider.RetrieveCustomerByMobileCode(code)).Response;
        }

        public override CustomerData RetrieveCustomerByValleroRandomCode(string code)
        {
            return RunForProviders(provider => provider.RetrieveCustomerByRandomCode(code)).Response;
        }

        /// <summary>
        /// The response is discarded, so a failure shows only as an exception from RunForProviders.
        /// </summary>
        public override void RedeemOffers(RedeemOffersParameters parameters)
        {
            RunForProviders(provider => provider.RedeemOffers(parameters));
        }

        public override CheckoutCouponData GenerateCheckoutCoupon(GenerateCheckoutCouponRequest request)
        {
            return RunForProviders(provider => provider.GenerateCheckoutCoupon(request)).Response;
        }

        public override CheckoutCouponData GetCheckoutCoupon(string couponCode)
        {
            return RunForProviders(provider => provider.GetCheckoutCoupon(couponCode)).Response;
        }

        public override CheckoutCouponData RedeemCheckoutCoupon(string couponCode)
        {
            return RunForProviders(provider => provider.RedeemCheckoutCoupon(couponCode)).Response;
        }

        public override void CancelCheckoutCoupon(string couponCode)
        {
            RunForProviders(provider => provider.CancelCheckoutCoupon(couponCode));
        }

        public override GenericResponse GenericValleroRequest(string action, Dictionary<string, string> parameters = null, string payload = null)
        {
            return RunForProviders(provider => provider.GenericRequest(action, parameters, payload)).Response;
        }

        public override int GetStoreId()
        {
            // Read from the configuration on each call, so it reflects the current section rather
            // than the values the providers were built with.
            return _configuration.StoreId.Value;
        }

        private void OnConfigurationChanged(object sender, SectionChangedEventArgs sectionChangedEventArgs)
        {
            // If the providers were never built, there is nothing to dispose and the next read
            // builds them from the new configuration.
            if (!_lazyChannelProviders.IsValueCreated)
            {
                return;
            }

            // The old array is captured before Reset, because after Reset the lazy holds no
            // reference to these providers and they could not be disposed.
            IChannelProvider[] oldChannelProviders = _lazyChannelProviders.Value;

            Logger.WriteDebug("Configuration has changed. Recreating channel providers.");

            _lazyChannelProviders.Reset();

            oldChannelProviders
                .Each(provider => provider.Dispose());

            _lazyChannelProviders.Initialize();
        }

        /// <summary>
        /// Worked example: factories A ("Mail"), B ("mail") and C (blank), and channels typed
        /// "MAIL", "" and "Sms". C and the blank channel are dropped as invalid, A and B form one
        /// group, "Sms" has no factory, and "MAIL" yields two providers, one from A and one from B,
        /// each given that channel's parameters.
        /// </summary>
        private IChannelProvider[] ChannelProvidersFactory()
        {
            // An empty result makes every later request throw NoChannelProviderException.
            if (ChannelProviderFactories.Length == 0)
            {
                Logger.Write(NoChannelProviderFactory);

                return new IChannelProvider[0];
            }

            IChannelProviderFactory[] emptyChannelProviderFactories = ChannelProviderFactories
                .Where(factory => factory.ContractName.IsNullOrWhiteSpace())
                .ToArray();

            // Each group keeps the contract name of its first factory as key, and the dictionary
            // uses the same comparer, so a channel type matches regardless of case.
            Dictionary<string, IChannelProviderFactory[]> factories = ChannelProviderFactories
                .Except(emptyChannelProviderFactories)
                .GroupBy(factory => factory.ContractName, IgnoreCase)
                .ToDictionary(grouping => grouping.Key, grouping => grouping.ToArray(), IgnoreCase);

            ChannelConfiguration[] emptyChannelTypeConfigurations = _configuration.Channels
                .Where(configuration => configuration.ChannelType.Value.IsNullOrWhiteSpace())
                .ToArray();

            ChannelConfiguration[] configurations = _configuration.Channels
                .Except(emptyChannelTypeConfigurations)
                .ToArray();

            // Only channels that passed the blank check reach this point, so the ContainsKey
            // lookup never sees a blank type.
            ChannelConfiguration[] unknownChannelTypeCofigurations = configurations
                .Where(configuration => !factories.ContainsKey(configuration.ChannelType.Value))
                .ToArray();

            ChannelConfiguration[] knownChannelTypeConfigurations = configurations
                .Except(unknownChannelTypeCofigurations)
                .ToArray();

            // SelectMany keeps channel order, then factory order within a group; that order is the
            // priority order RunForProviders uses.
            ChannelProviderOrException[] channelProvidersOrExceptions = knownChannelTypeConfigurations
                .SelectMany(configuration => factories[configuration.ChannelType.Value]
                    .Select(factory => SafelyCreateNew(factory, configuration)))
                .ToArray();

            ChannelProviderOrException[] failedFactoryCreations = channelProvidersOrExceptions
                .Where(providerOrException => providerOrException.Exception != null)
                .ToArray();

            ChannelProviderOrException[] producedChannelProviders = channelProvidersOrExceptions
                .Except(failedFactoryCreations)
                .ToArray();

            // A factory that returned null without throwing is counted separately from one that
            // threw.
            ChannelProviderOrException[] emptyProducedChannelProviders = producedChannelProviders
                .Where(providerOrException => providerOrException.Provider == null)
                .ToArray();

            ChannelProviderOrException[] notEmptyProducedChannelProviders = producedChannelProviders
                .Except(emptyProducedChannelProviders)
                .ToArray();

            // Logging runs after all the partitioning, one summary message per category, so a
            // single build reports every problem at once.
            if (emptyChannelProviderFactories.Length > 0)
            {
                Logger.Write(InvalidChannelProviderFactories, emptyChannelProviderFactories.Length,
                    emptyChannelProviderFactories.Select(factory => factory.GetType().FullName).Join(", "));
            }

            if (emptyChannelTypeConfigurations.Length > 0)
            {
                Logger.Write(InvalidChannelProviderConfigurations, emptyChannelTypeConfigurations.Length);
            }

            if (unknownChannelTypeCofigurations.Length > 0)
            {
                // Distinct lists each unknown type once, while the count still includes every
                // channel that used it.
                Logger.Write(NoChannelProviderFactoryForConfigurations, unknownChannelTypeCofigurations.Length,
                    unknownChannelTypeCofigurations
                        .Select(configuration => configuration.ChannelType.Value)
                        .Distinct(IgnoreCase)
                        .Join(", "));
            }

            if (failedFactoryCreations.Length > 0)
            {
                // Grouping by factory instance gives one entry per factory that lists the
                // exception types it threw.
                string failedFactoryCreationExceptions = failedFactoryCreations
                    .GroupBy(providerOrException => providerOrException.Factory)
                    .Select(ToHumanReadableFactoryExceptions)
                    .Join(", ");

                Logger.Write(ChannelProviderFactoriesThrownExceptionWhileCreatingProvider, failedFactoryCreations.Length,
                    failedFactoryCreationExceptions);
            }

            if (emptyProducedChannelProviders.Length > 0)
            {
                Logger.Write(ChannelProviderFactoriesReturnedNull, emptyProducedChannelProviders.Length,
                    emptyProducedChannelProviders
                        .Select(providerOrException => providerOrException.Factory.GetType().FullName)
                        .Distinct()
                        .Join(", "));
            }

            if (notEmptyProducedChannelProviders.Length > 0)
            {
                string notEmptyProducedChannelProviderTypes = notEmptyProducedChannelProviders
                    .GroupBy(providerOrException => providerOrException.Factory)
                    .Select(ToHumanReadableFactoryProviders)
                    .Join(", ");

                Logger.Write(CreatedChannelProviders, notEmptyProducedChannelProviders.Length,
                    notEmptyProducedChannelProviderTypes);
            }
            else
            {
                Logger.Write(NoChannelProvidersCreated);
            }

            // Only non-null providers from successful creations are returned, so callers never see
            // a null provider.
            return notEmptyProducedChannelProviders
                .Select(providerOrException => providerOrException.Provider)
                .ToArray();
        }

        /// <summary>
        /// Formats one factory's failures, giving the factory's type name, how many creations
        /// failed and their exception type names.
        /// </summary>
        private static string ToHumanReadableFactoryExceptions(IGrouping<IChannelProviderFactory, ChannelProviderOrException> group)
        {
            int exceptionsCount = group.Count();
            string factoryType = group.Key.GetType().FullName;
            string exceptionTypes = group.Select(providerOrException => providerOrException.Exception.GetType().FullName).Join(", ");
            return "{{ Factory Type: {0}; Exceptions Count: {1}; Exception Types: [{2}] }}"
                .Fmt(factoryType, exceptionsCount, exceptionTypes);
        }

        /// <summary>
        /// Formats one factory's successes; the count is the number of providers in the group,
        /// listed with their concrete type names.
        /// </summary>
        private static string ToHumanReadableFactoryProviders(IGrouping<IChannelProviderFactory, ChannelProviderOrException> group)
        {
            int exceptionsCount = group.Count();
            string factoryType = group.Key.GetType().FullName;
            string providerTypes = group.Select(providerOrException => providerOrException.Provider.GetType().FullName).Join(", ");
            return "{{ Factory Type: {0}; Providers Count: {1}; Provider Types: [{2}] }}"
                .Fmt(factoryType, exceptionsCount, providerTypes);
        }

        /// <summary>
        /// Select is lazy, so each provider is invoked only when the take-while pulls its entry; a
        /// provider after one that processed the request is not called by this sequence.
        /// </summary>
        private ProviderResponse RunForProviders(Func<IChannelProvider, ProviderResponse> function)
        {
            // This is a different exception from the one thrown when providers exist but none
            // processed the request.
            if (ChannelProviders.Length == 0)
            {
                throw new NoChannelProviderException();
            }

            ResponseOrException[] responseOrExceptions = ChannelProviders
                .Select(channelProvider => SafelyRunForProvider(channelProvider, function))
                .TakeWhileIncludingFirstNonPassingEntry(@as => !@as.ProviderResponse.HasProcessed)
                .ToArray();

            // There is at least one entry, because the array is non-empty and the first entry is
            // pulled before any predicate can stop the sequence.
            ResponseOrException lastResponseOrException = responseOrExceptions.Last();

            if (lastResponseOrException.ProviderResponse.HasProcessed)
            {
                return lastResponseOrException.ProviderResponse;
            }

            // Example: P1 throws and P2 returns HasProcessed false, so P1's exception is thrown;
            // if neither throws, NoChannelProviderHandledRequestException is thrown instead.
            ResponseOrException exception = responseOrExceptions.FirstOrDefault(@as => @as.Exception != null);

            throw exception?.Exception ?? new NoChannelProviderHandledRequestException();
        }

        /// <summary>
        /// As built by SafelyRunForProvider, ProviderResponse is never null, so RunForProviders
        /// reads HasProcessed without a null check.
        /// </summary>
        private class ResponseOrException
        {
            public ProviderResponse ProviderResponse { get; set; }

            public Exception Exception { get; set; }
        }

        /// <summary>
        /// Factory is always set; Provider and Exception are both null when the factory returned
        /// null without throwing.
        /// </summary>
        private class ChannelProviderOrException
        {
            public IChannelProviderFactory Factory { get; set; }

            public IChannelProvider Provider { get; set; }

            public Exception Exception { get; set; }
        }

        private ProviderResponse<T> RunForProviders<T>(Func<IChannelProvider, ProviderResponse<T>> function)
        {
            // The typed delegate is wrapped as a base delegate, which needs ProviderResponse<T> to
            // derive from ProviderResponse. The cast back only ever sees a processed response, and
            // that object came from the typed call, because the substitute failure response is
            // never processed.
            return (ProviderResponse<T>) RunForProviders(new Func<IChannelProvider, ProviderResponse>(function.Invoke));
        }

        /// <summary>
        /// Exceptions from both CreateNew and Initialize are captured here, so one faulty factory
        /// does not stop the other providers from being built.
        /// </summary>
        private static ChannelProviderOrException SafelyCreateNew(IChannelProviderFactory factory, ChannelConfiguration configuration)
        {
            var channelProviderOrException = new ChannelProviderOrException { Factory = factory };

            try
            {
                IChannelProvider provider = factory.CreateNew();

                if (provider != null)
                {
                    // Duplicate keys that differ only in case collapse to one entry whose value is
                    // the last one: "Url"="a" followed by "URL"="b" gives "Url"="b".
                    Dictionary<string, string> parameters = configuration.Parameters
                        .GroupBy(a => a.Key.Value, IgnoreCase)
                        .ToDictionary(a => a.Key, a => a.Last().Value.Value, IgnoreCase);

                    provider.Initialize(parameters);
                }

                channelProviderOrException.Provider = provider;
                channelProviderOrException.Exception = null;

                return channelProviderOrException;
            }
            catch (Exception e)
            {
                channelProviderOrException.Provider = null;
                channelProviderOrException.Exception = e;

                return channelProviderOrException;
            }
        }

        /// <summary>
        /// A null response and a thrown exception are both turned into HasProcessed false, so the
        /// chain moves on to the next provider.
        /// </summary>
        private static ResponseOrException SafelyRunForProvider(IChannelProvider channelProvider, Func<IChannelProvider, ProviderResponse> function)
        {
            var providerResponseOnFailure = new ProviderResponse { HasProcessed = false };

            try
            {
                ProviderResponse providerResponse = function.Invoke(channelProvider) ?? providerResponseOnFailure;

                return new ResponseOrException
                {
                    Exception = null,
                    ProviderResponse = providerResponse
                };
            }
            catch (Exception e)
            {
                return new ResponseOrException
                {
                    Exception = e,
                    ProviderResponse = providerResponseOnFailure
                };
            }
        }
    }
}
