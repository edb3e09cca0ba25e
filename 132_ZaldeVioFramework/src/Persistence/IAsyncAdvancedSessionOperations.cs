/*
 * Advanced async session settings, holding just the optimistic concurrency switch.
 */
namespace ZaldeVio.Framework.Persistence
{
    public interface IAsyncAdvancedSessionOperations
    {
        bool UseOptimisticConcurrency { get; set; }
    }
}
