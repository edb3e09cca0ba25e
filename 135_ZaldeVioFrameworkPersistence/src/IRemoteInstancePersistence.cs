/*
 * Disposable connection to a named remote instance, exposing database commands and sync or async
 * sessions opened for each database name.
 */
using System;
using ZaldeVio.Framework.InternalServices;

namespace ZaldeVio.Framework.Persistence
{
  public interface IRemoteInstancePersistence :  IDisposable
  {
    string RemoteInstanceName { get; }

    IPersistenceDbCommands DbCommands { get; }

    IPersistenceSession OpenSession(string database);
    IAsyncPersistenceSession OpenAsyncSession(string database);
  }
}
