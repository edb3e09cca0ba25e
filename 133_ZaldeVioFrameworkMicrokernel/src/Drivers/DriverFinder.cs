/*
 * Finds and loads the driver assembly for a peripheral type requested by a plugin. GetDriver reads
 * the plugin's context and chooses a configured peripheral by type and logical name. It resolves
 * that peripheral's driver path, loads the assembly from its bytes and checks the assembly with
 * the keychain. A missing peripheral, a missing driver path or a failed authorization is logged
 * and returns null. The constructor sets permissive Keychain and ProductSpecificationManager
 * instances, which composition replaces when it sets these properties.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel.Extensions;
using ZaldeVio.Framework.Microkernel.Plugins;
using ZaldeVio.Framework.Microkernel.ProductSpecification;
using ZaldeVio.Framework.Microkernel.Wrappers.IO;

namespace ZaldeVio.Framework.Microkernel.Drivers
{
	[Export(typeof(IDriverFinder)), Serializable]
	public class DriverFinder : IDriverFinder
	{
		private const string DriversFolder = "drivers";

		[Import]
		public IPluginsManager PluginsManager { get; set; }

		[Import]
		public IMicrokernelInstance MicrokernelInstance { get; set; }

		[Import]
		public ILogger Logger { get; set; }

		[Import]
		public IDirectory Directory { get; set; }

		[Import]
		public IKeychain Keychain { get; set; }

		[Import]
		public IProductSpecificationManager ProductSpecificationManager { get; set; }

		public DriverFinder()
		{
			Keychain = AlwaysAuthorizedKeychain.Instance;
			ProductSpecificationManager = AlwaysValidProductSpecificationManager.Instance;
		}

		public DriverInfo GetDriver(string peripheralType, Guid pluginId)
		{
			var pluginInfo = PluginsManager.GetPluginInfo(pluginId);
			// Example: for a plugin whose ServiceLogicalName is blank, the first peripheral with
			// Type "Printer" is chosen whatever its logical name is; otherwise its LogicalName
			// must also match.
			var peripheral = MicrokernelInstance.ResolvedInstance.Peripherals.FirstOrDefault(a => a.Type == peripheralType && (string.IsNullOrWhiteSpace(pluginInfo.Context.ServiceLogicalName) || a.LogicalName == pluginInfo.Context.ServiceLogicalName));
			if (peripheral == null)
			{
				Logger.Write(MsgCode.PeripheralNotFound, peripheralType, pluginInfo.Context.ServiceLogicalName);
				return null;
			}

			// An absolute driver path is used as given; a relative one is resolved by
			// Directory.GetFilePath under the "drivers" folder, and a blank result means it was
			// not found.
			var driverPath = Path.IsPathRooted(peripheral.Driver) ? peripheral.Driver : Directory.GetFilePath(DriversFolder, peripheral.Driver, true);
			if (string.IsNullOrWhiteSpace(driverPath))
			{
				Logger.Write(MsgCode.DriverPluginLocationNotFound, peripheral.Driver, peripheralType);
				return null;
			}

			// Validate the driver install location based on product specification (be it strict or not)
			ProductSpecificationManager.IsValidItemPath(new FileInfo(driverPath));

			// Loaded from its bytes, the driver is a new image in each plugin's domain and takes the plugin's copy of its
			// contract: Mono shares an image loaded from a file, and the copies its references took, among all domains.
			// The contracts that the plugin has not loaded come from the driver's folder.
			var driverFolder = Path.GetDirectoryName(driverPath);
			// Each call adds another handler that captures its own driver folder; it loads a
			// requested assembly only when a matching .dll exists there and returns null
			// otherwise.
			AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
			{
				var file = Path.Combine(driverFolder, new AssemblyName(e.Name).Name + ".dll");
				return File.Exists(file) ? Assembly.LoadFrom(file) : null;
			};
			var driverAssembly = Assembly.Load(File.ReadAllBytes(driverPath));
			// The signature is checked on the assembly after it has been loaded; an unauthorized
			// assembly is not returned to the caller.
			if (!Keychain.IsAuthorized(driverAssembly))
			{
				var errorMessage = "Driver assembly {0} does not have a valid signature.\nDrivers must be signed with a valid public key.\nCheck .keys files on ZaldeVioBin folder to see the list of valid public key tokens.\nThis driver will NOT be executed.".Fmt(driverPath).SurroundWith('*');
				Logger.WriteDebug("Unauthorized driver detected.\n{0}".Fmt(errorMessage));
				Logger.Write(MsgCode.UnauthorizedPlugin, driverPath);
				return null;
			}

			// The peripheral's configured parameters travel with the assembly to the code that
			// builds the driver.
			return new DriverInfo
			{
				Parameters = peripheral.Parameters,
				Assembly = driverAssembly
			};
		}
	}
}
