/*
 * Turns a driver interface name into a configured driver instance for a plugin. TryResolve finds
 * the type among the loaded assemblies and, when it is an interface deriving from IDriver, calls
 * the generic TryResolveInternal through reflection and logs how long it took. TryResolveInternal
 * derives the peripheral type from the interface name, asks DriverFinder for the driver assembly
 * and creates the first concrete implementation it finds. When no driver is found, no
 * implementation exists or an exception occurs, it falls back to a Null{Name}Driver type in the
 * interface's own assembly. CreateDriver fills the new driver's MEF imports and then calls
 * Configure with the peripheral's parameters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using ZaldeVio.Framework.DriverContracts;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel.DependencyResolver;
using ZaldeVio.Framework.Microkernel.Extensions;
using ZaldeVio.Framework.Microkernel.Plugins;

namespace ZaldeVio.Framework.Microkernel.Drivers
{
	[Export(typeof(IResolver)), Serializable]
	internal class DriverResolver : IResolver
	{
		private const string DriverTypeGroupName = "DriverName";
		private const string NullDriverNamingPattern = "Null{0}Driver";

		[Import]
		public IDriverFinder DriverFinder { get; set; }

		[Import]
		public ILogger Logger { get; set; }

		/// <summary>
		/// Example: IPrinterDriver gives the DriverName group "Printer", and ICardReaderDriver
		/// gives "CardReader".
		/// </summary>
		private static readonly Regex DriverTypeNameRegex = new Regex("I(?<{0}>.*)Driver".Fmt(DriverTypeGroupName));

		public object TryResolve(Guid pluginId, string typeName, string key = null)
		{
			// The first loaded assembly that defines typeName wins; Assembly.GetType expects a
			// full type name here.
			var resolvedType = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(a => a != null);

			// Resolution only occurs for driver interfaces.
			if (resolvedType == null || !resolvedType.IsInterface || !typeof(IDriver).IsAssignableFrom(resolvedType))
			{
				return null;
			}

			// Support for generics because of the way object construction is retrieved
			var sw = Stopwatch.StartNew();
			// The interface is only known at run time, so the generic method is closed over it by
			// reflection; GetMethod without binding flags finds only public methods, so
			// TryResolveInternal must stay public under this exact name.
			var returnedValue = GetType().GetMethod("TryResolveInternal", new[] { typeof(Guid) }).MakeGenericMethod(resolvedType).InvokePreservingException(this, new object[] { pluginId });
			sw.Stop();

			Logger.Write(MsgCode.DriverResolved, typeName, pluginId, sw.Elapsed);

			return returnedValue;
		}

		[UsedImplicitly]
		public T TryResolveInternal<T>(Guid pluginId) where T : class, IDriver
		{
			var driverType = typeof(T);
			var matches = DriverTypeNameRegex.Match(driverType.Name);
			var driverTypeName = matches.Groups[DriverTypeGroupName].Value;
			// Names that do not fit the pattern give an empty group; for example, IDriver itself
			// yields "" and is logged.
			if (string.IsNullOrWhiteSpace(driverTypeName))
			{
				Logger.Write(MsgCode.DriverIsNotInterface, driverType.Name);
				return null;
			}

			try
			{
				var driverInfo = DriverFinder.GetDriver(driverTypeName, pluginId);
				if (driverInfo == null)
				{
					Logger.Write(MsgCode.DriverNotFound, driverType.Name);
					return FindNullImplementationForDriver<T>(driverTypeName);
				}

				// Takes the first non-abstract class in the assembly that implements the
				// interface; GetTypes can throw ReflectionTypeLoadException, which the catch below
				// reports.
				var implementationType = (from Type type in driverInfo.Assembly.GetTypes() where !type.IsInterface && !type.IsAbstract && driverType.IsAssignableFrom(type) select type).FirstOrDefault();
				if (implementationType != null)
				{
					return CreateDriver<T>(implementationType, driverInfo.Parameters);
				}

				Logger.Write(MsgCode.DriverImplementationNotFound, driverType.Name);
			}
			catch (Exception e)
			{
				Logger.Write(MsgCode.DriverImplementationNotFound, driverType.Name);
				Logger.WriteDebug("Failed to create an instance for type {0}. Will try to continue with null object.".Fmt(driverType.Name), e);

				// Each loader exception is logged separately because it names the type or
				// dependency that failed to load.
				var exception = e as ReflectionTypeLoadException;
				if (exception != null)
				{
					(exception.LoaderExceptions).ForEach(innerException => Logger.WriteDebug("Loader exception for type {0}.".Fmt(driverType.Name), innerException));
				}
			}

			// Reached both when no implementation was found and after an exception.
			return FindNullImplementationForDriver<T>(driverTypeName);
		}

		private T FindNullImplementationForDriver<T>(string driverType) where T : class, IDriver
		{
			// Example: "Printer" becomes "NullPrinterDriver", matched by its simple name.
			var nullDriverTypeName = NullDriverNamingPattern.Fmt(driverType);
			var nullType = typeof(T).Assembly.GetTypes().FirstOrDefault(a => a.Name == nullDriverTypeName);

			if (nullType == null)
			{
				Logger.Write(MsgCode.DriverNullImplementationNotFound, nullDriverTypeName, driverType);
				return null;
			}

			try
			{
				Logger.WriteDebug(string.Format("Null driver of type {0} for {1} has been found.", nullType, driverType));
				// Null drivers are configured with an empty parameter set.
				return CreateDriver<T>(nullType, new Dictionary<string, string>());
			}
			catch (Exception e)
			{
				Logger.Write(MsgCode.DriverNullImplementationConstructionFail, nullDriverTypeName, driverType);
				Logger.WriteDebug("Failed to create an instance for null type {0}.".Fmt(nullType.Name), e);
				return null;
			}
		}

		private static T CreateDriver<T>(Type type, IDictionary<string, string> parameters) where T : class, IDriver
		{
			// The type needs a public parameterless constructor.
			var driver = (T)Activator.CreateInstance(type);

			// The plugin's stored composition container supplies export providers for anything the
			// driver's own assembly does not export.
			var pluginCompositionContainer = PluginStaticData.Get<CompositionContainer>(PluginStaticData.PluginCompositionContainer);

			// Pack Import/Export (MEF)
			var container = new CompositionContainer(new AggregateCatalog(new AssemblyCatalog(type.Assembly)), pluginCompositionContainer.Providers.ToArray());
			// SatisfyImportsOnce fills the imports of the existing instance without registering it
			// in the container, so they are set before Configure runs.
			AttributedModelServices.SatisfyImportsOnce(container, driver);

			driver.Configure(parameters);

			return driver;
		}
	}
}
