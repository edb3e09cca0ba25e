/*
 * Asynchronous store of mappings keyed by T, with create, read, read-all and delete operations;
 * ToId gives a key's string form. Because T is contravariant, a store for a base key type can
 * serve a derived one.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZaldeVio.Plugin.StationMapper.Model;

namespace ZaldeVio.Plugin.StationMapper.Mappings
{
    public interface IMappings<in T, TMapping> where TMapping : IMapping
    {
        Task CreateAsync(T key, TMapping mapping);

        Task<TMapping> ReadAsync(T key);

        Task<IEnumerable<TMapping>> ReadAllAsync();

        Task DeleteAsync(T key);

        Task DeleteAllAsync();

        string ToId(T key);
    }
}
