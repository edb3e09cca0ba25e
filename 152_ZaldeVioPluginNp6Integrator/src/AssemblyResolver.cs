using System;
using System.Linq;
using System.Reflection;

using ZaldeVio.Contracts.PosContracts.Np6Integrator;


namespace ZaldeVio.Plugin.Np6Integrator
{
	public class AssemblyResolver
	{
		private static readonly Assembly PosContractsAssembly = typeof(INp6IntegratorPlugin).Assembly;
		private static readonly string PosContractsAssemblyName = PosContractsAssembly.GetName().Name;

		/// <summary>
		/// Returning null lets other handlers or the default probe continue; only names starting
		/// with "ZaldeVio." are handled here.
		/// </summary>
		public static Assembly AssemblyResolve(object sender, ResolveEventArgs args)
		{
			if (!args.Name.StartsWith("ZaldeVio."))
			{
				return null;
			}

			// In case the requested assembly is already loaded
			Assembly loadedAssembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(c => c.FullName == args.Name);
			if (loadedAssembly != null)
			{
				return loadedAssembly;
			}

			//In case we are resolving the Contracts assembly with version difference from the Np6Integrator one
			string assemblyName = new AssemblyName(args.Name).Name;
			// Any version of the contracts assembly is answered with the one already loaded, so
			// contract types stay identical across plugins built against different versions.
			if (!(assemblyName == PosContractsAssemblyName))
			{
				return null;
			}

			return PosContractsAssembly;
		}
	}
}
