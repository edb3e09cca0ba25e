/*
 * Creates an initialized persistence client for a remote instance, ready to open sessions against
 * it.
 */
using ZaldeVio.Framework.Microkernel.Network;
using ZaldeVio.Framework.Persistence.Logger;

namespace ZaldeVio.Framework.Persistence
{
  public interface IRemoteInstancePeristenceFactory
  {
    IRemoteInstancePersistence CreateAndInitializeRemoteClient(RemoteInstance remoteInstance);
  }
}
