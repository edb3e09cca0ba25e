/*
 * Sends data-generation requests to the IDataProvider service, obtained from ServiceManager, whose
 * listed data types include the requested one. Generate uses the first matching provider and
 * throws DataProviderNotFoundException when none matches. The query methods ask ServiceManager
 * again on every call, so they reflect the services present at that moment. The class is also
 * exported as an IResolverProvider, through which it returns itself for requests of
 * IDataProviderManager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Framework.InternalServices.DataProvider;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel.DependencyResolver;

namespace ZaldeVio.Framework.Microkernel.DataProvider
{
	/// <summary>
	/// A component that is used to manage operations found on <see cref="IDataProvider"/> services.
	/// </summary>
	[Export(typeof(IDataProviderManager)), Export(typeof(IResolverProvider))]
	public class DataProviderManager : MarshalByRefObject, IDataProviderManager, IResolverProvider
	{
		/// <summary>
		/// Sets the instance of the logger.
		/// </summary>
		[Import]
		public ILogger Logger { get; set; } = EmptyLogger.Instance;

		/// <summary>
		/// Sets the instance of the service manager.
		/// </summary>
		[Import]
		public IServiceManager ServiceManager { get; set; }

		/// <summary>
		/// Returning null gives this MarshalByRefObject an infinite lease, so a proxy held in
		/// another app domain is not disconnected when a lease expires.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}

		/// <summary>
		/// Generates data.
		/// </summary>
		/// <param name="dataType">The data identifier. Must be one of the supported data types, <see cref="GetSupportedDataTypes"/>.</param>
		/// <param name="parameters">Parameters be passed to the generator.</param>
		/// <returns>The data with the specified data type.</returns>
		public string Generate(string dataType, IDictionary<string, object> parameters)
		{
			// Matching uses exact, case-sensitive string equality, and providers are checked in
			// the order ServiceManager returns them.
			var providers = ServiceManager.GetServices<IDataProvider>().Where(service => service.GetDataTypes().Any(type => type == dataType)).ToArray();
			if (providers.Length == 0)
			{
				throw new DataProviderNotFoundException(dataType);
			}

			// A data type covered by two providers is not an error; it is only logged at debug
			// level, and the first provider in ServiceManager's order is used.
			if (providers.Length > 1)
			{
				Logger.WriteDebug(string.Format("There are more than one provider with the same data type ({0}). Provider selected was: {1}", dataType, providers[0].GetType().FullName));
			}

			return providers[0].Generate(dataType, parameters);
		}

		/// <summary>
		/// Validates if a data type is supported.
		/// </summary>
		/// <param name="dataType">The data type to be validated.</param>
		/// <returns>True if it supports the data type, otherwise, false.</returns>
		public bool IsDataTypeSupported(string dataType)
		{
			// Returns false when no providers are registered.
			return ServiceManager.GetServices<IDataProvider>().SelectMany(service => service.GetDataTypes()).Any(type => type == dataType);
		}

		/// <summary>
		/// Get all the data types supported within the manager.
		/// </summary>
		/// <returns>An array with the supported data types.</returns>
		public string[] GetSupportedDataTypes()
		{
			// Duplicates are kept, so a type listed by two providers appears twice.
			return ServiceManager.GetServices<IDataProvider>().SelectMany(a => a.GetDataTypes()).ToArray();
		}

		/// <summary>
		/// Resolves an instance of the data provider manager.
		/// </summary>
		/// <typeparam name="T">The interface to be resolved.</typeparam>
		/// <param name="pluginId">The plugin identifier requesting the resolution.</param>
		/// <param name="key">The key to be used for resolution.</param>
		/// <returns>An instance of the object of the specified type or null.</returns>
		public T Resolve<T>(Guid pluginId, string key = null) where T : class
		{
			// Any other T yields null; for example, Resolve<IResolverProvider> returns null even
			// though this class implements that interface.
			return typeof(T) == typeof(IDataProviderManager) ? (T)(object)this : null;
		}
	}
}
