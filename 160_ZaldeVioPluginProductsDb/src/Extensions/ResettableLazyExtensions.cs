/*
 * Forces evaluation of a ResettableLazy. Initialize reads Value, creating it if needed.
 * Reinitialize resets first, so the factory runs again and its new result is returned.
 */
using ZaldeVio.Plugin.ProductsDb.Threading;

namespace ZaldeVio.Plugin.ProductsDb.Extensions
{
    internal static class ResettableLazyExtensions
    {
        public static T Initialize<T>(this ResettableLazy<T> lazy)
        {
            return lazy.Value;
        }

        public static T Reinitialize<T>(this ResettableLazy<T> lazy)
        {
            lazy.Reset();

            return lazy.Initialize();
        }
    }
}
