/*
 * Exposes the queue type string that each caller puts on its requests.
 */
namespace ZaldeVio.Plugin.BusinessComponents.Callers
{
    public interface ICaller
    {
        string QueueType { get; }
    }
}
