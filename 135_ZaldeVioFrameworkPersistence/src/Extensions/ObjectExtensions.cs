/*
 * Turns any object into a RavenJObject by passing it to RavenJObject.FromObject.
 */
using Raven.Json.Linq;

namespace ZaldeVio.Framework.Persistence.Extensions
{
    public static class ObjectExtensions
    {
        public static RavenJObject ToRavenJObject(this object @object)
        {
            return RavenJObject.FromObject(@object);
        }
    }
}
