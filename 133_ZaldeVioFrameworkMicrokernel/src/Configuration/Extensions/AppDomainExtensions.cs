/*
 * Finds a type by name in the assemblies loaded into an AppDomain and keeps each answer in a
 * static cache.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;

namespace ZaldeVio.Framework.Microkernel.Configuration.Extensions
{
    public static class AppDomainExtensions
    {
        private static readonly ConcurrentDictionary<string, Type> Cache = new ConcurrentDictionary<string, Type>(); 

        public static Type GetType(this AppDomain appDomain, string typeName)
        {
            // Takes the first assembly's match; the result for a name, null included, is reused by
            // later calls for any AppDomain.
            return Cache.GetOrAdd(typeName, name => appDomain.GetAssemblies().Select(assembly => assembly.GetType(name)).FirstOrDefault(type => type != null));            
        }
    }
}
