/*
 * Subscribes the given handler to AssemblyResolve on the current AppDomain.
 */
using System;

namespace ZaldeVio.Plugin.Np6Integrator
{
	public class AppDomainHelper : IAppDomainHelper
	{
		public void AddAssemblyResolverToCurrentDomain(ResolveEventHandler handler)
		{
			AppDomain.CurrentDomain.AssemblyResolve += handler;
		}
	}
}
