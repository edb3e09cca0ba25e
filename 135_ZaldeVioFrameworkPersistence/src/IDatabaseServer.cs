/*
 * Contract for a database server that can be started, stopped and disposed.
 */
using System;

namespace ZaldeVio.Framework.Persistence
{
  public interface IDatabaseServer : IDisposable
  {
    void Start();
    void Stop();
  }
}
