/*
 * Represents an app domain that lives in the plugin host process by holding its identifier and
 * forwarding every operation to an IAppDomainManager; the wrapper itself keeps only the name,
 * identifier and setup information given at construction.
 */
using System;

namespace ZaldeVio.Framework.Microkernel.Processes
{
	/// <summary>
	/// Adapter object to bridge an app domain that exists on the plugin host process.
	/// </summary>
	public class AppDomainFromPluginHostProcessWrapper : IAppDomainWrapper
	{
		public Guid Identifier { get; private set; }

		public IAppDomainManager Manager { get; private set; }

		public string Name { get; private set; }

		public AppDomainSetup SetupInformation { get; private set; }

		public AppDomainFromPluginHostProcessWrapper(string friendlyName, Guid identifier, AppDomainSetup info, IAppDomainManager manager)
		{
			Manager = manager;
			Name = friendlyName;
			Identifier = identifier;
			SetupInformation = info;
		}

		public void Unload()
		{
			// Identifier is the only link to the remote domain and is passed to Manager on every
			// call, including after Unload.
			Manager.Unload(Identifier);
		}

		/// <summary>
		/// Returns whatever Manager produces for that type in the identified domain.
		/// </summary>
		public object CreateInstance(string assemblyFullName, string typeFullName)
		{
			return Manager.CreateInstance(Identifier, assemblyFullName, typeFullName);
		}

		public object CreateInstance(string assemblyFullName, string typeFullName, object[] constructorArguments)
		{
			return Manager.CreateInstance(Identifier, assemblyFullName, typeFullName, constructorArguments);
		}

		public long GetMonitoringSurvivedMemorySize()
		{
			return Manager.GetMonitoringSurvivedMemorySize(Identifier);
		}

		public TimeSpan MonitoringTotalProcessorTime()
		{
			return Manager.MonitoringTotalProcessorTime(Identifier);
		}
	}
}
