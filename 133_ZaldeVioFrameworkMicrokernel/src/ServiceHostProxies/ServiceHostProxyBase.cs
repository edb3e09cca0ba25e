/*
 * Base for WCF services that forward calls to a wrapped Dest. A single service instance serves all
 * calls concurrently, so Dest is shared across threads. HandleException does nothing unless a
 * derived class overrides it.
 */
using System;
using System.ServiceModel;
using ZaldeVio.Framework.Microkernel.Network.ServiceMgr;
using ZaldeVio.Framework.Microkernel.Services;

namespace ZaldeVio.Framework.Microkernel.ServiceHostProxies
{
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single,
		ConcurrencyMode = ConcurrencyMode.Multiple,
		IncludeExceptionDetailInFaults = true,
		AddressFilterMode = AddressFilterMode.Any)]
	[WorkerThreadPoolBehaviorAttribute]
	public abstract class ServiceHostProxyBase<T>
	{
		protected readonly T Dest;

		protected ServiceHostProxyBase(T dest)
		{
			this.Dest = dest;
        }

		protected virtual void HandleException(Exception ex)
		{
		}
	}
}
