/*
 * Chainable helpers that add or remove a property on a RavenJObject in place and return that same
 * object, so several changes can be written as one expression.
 */
using Raven.Json.Linq;

namespace ZaldeVio.Framework.Persistence.Extensions
{
    public static class RavenJObjectExtensions
    {
        public static RavenJObject With(this RavenJObject ravenJObject, string propertyName, RavenJToken token)
        {
            ravenJObject.Add(propertyName, token);
            return ravenJObject;
        }

        public static RavenJObject Without(this RavenJObject ravenJObject, string propertyName)
        {
            ravenJObject.Remove(propertyName);
            return ravenJObject;
        }
    }
}
