/*
 * Builds one FailoverPersistence per remote instance. Each pairs a newly created remote client
 * with the imported local persistence and logger and the local instance's resolved name. The
 * returned object disposes the remote client but not the shared persistence.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel;
using ZaldeVio.Framework.Microkernel.Failover;
using ZaldeVio.Framework.Microkernel.Network;

namespace ZaldeVio.Framework.Persistence
{
	[Export(typeof(IFailoverPersistenceFactory))]
	public class FailoverPersistenceFactory : IFailoverPersistenceFactory
	{
		[Import]
		internal IRemoteInstancePeristenceFactory Factory { get; set; }

		[Import]
		internal IExtendedPersistence Persistence { get; set; }

		[Import]
		internal ILogger Log { get; set; }

		[Import]
		internal IMicrokernelInstance Microkernel { get; set; }

		public IFailoverPersistence CreateNew(RemoteInstance remoteInstance)
		{
			return new FailoverPersistence(Factory.CreateAndInitializeRemoteClient(remoteInstance), Persistence, Log, Microkernel.ResolvedInstance.Instance.Name);
		}
	}
}
