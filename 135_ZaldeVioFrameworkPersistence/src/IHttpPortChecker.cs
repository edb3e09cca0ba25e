/*
 * Answers whether the given port number can be listened on over HTTP.
 */
namespace ZaldeVio.Framework.Persistence
{
  public interface IHttpPortChecker
  {
    bool CanListenToPort(int port);
  }
}
