/*
 * Disposable session offering Store, Delete and SaveChanges, plus access to the extended advanced
 * operations.
 */
using System;

namespace ZaldeVio.Framework.Persistence
{
  public interface IExtendedPersistenceSession :  IDisposable
  {
    IExtendedAdvancedSessionOperations ExtendedAdvanced { get; }

    void SaveChanges();

    void Delete<T>(T entity);
    void Store(object entity);
  }
}
