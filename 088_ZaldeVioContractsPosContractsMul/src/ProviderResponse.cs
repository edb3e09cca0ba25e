/*
 * Wraps a provider result with a HasProcessed flag; implicit conversions let a provider return a
 * plain bool or a bare result.
 */
namespace ZaldeVio.Contracts.PosContracts.Multichannel
{
    public class ProviderResponse
    {
        public bool HasProcessed { get; set; }

        public static implicit operator ProviderResponse(bool processed)
        {
            return new ProviderResponse { HasProcessed = processed };
        }
    }

    public class ProviderResponse<T> : ProviderResponse
    {
        public T Response { get; set; }

        /// <summary>
        /// A converted value, even a null T, counts as processed.
        /// </summary>
        public static implicit operator ProviderResponse<T>(T instance)
        {
            return new ProviderResponse<T> { HasProcessed = true, Response = instance };
        }
    }
}
