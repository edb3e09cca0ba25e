/*
 * Lets the ZaldeVio.Framework.Persistence assembly see this internal interface; out T makes the
 * interface covariant.
 */
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ZaldeVio.Framework.Persistence")]

namespace ZaldeVio.Framework.Persistence
{
    using System.Linq;

    internal interface IExtendedPersistenceQueryable<out T>
    {
        IQueryable<T> WrappedQuery { get; }
    }
}
