/*
 * Sets store conventions: queries wait for the session's own writes, requests never fail over,
 * identity is any property marked PersistenceKeyAttribute, and no request is cached.
 */
using System.Linq;
using System.Reflection;
using Raven.Client.Document;

namespace ZaldeVio.Framework.Persistence
{
    internal class PersistenceConventions : DocumentConvention
    {
        public PersistenceConventions()
        {
            DefaultQueryingConsistency = ConsistencyOptions.QueryYourWrites;
            FailoverBehavior = FailoverBehavior.FailImmediately;
            FindIdentityProperty = info => info.GetCustomAttributes(typeof (PersistenceKeyAttribute), false)
                .Any();
            ShouldCacheRequest = url => false;
        }
    }
}
