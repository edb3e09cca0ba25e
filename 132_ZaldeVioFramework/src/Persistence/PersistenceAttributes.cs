/*
 * Marker attributes with no members. PersistenceKey goes once on a field or property and is not
 * inherited. Indexed goes on fields or properties, and Entity goes on classes.
 */
using System;

namespace ZaldeVio.Framework.Persistence
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    public sealed class PersistenceKeyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class IndexedAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class EntityAttribute : Attribute
    {
    }
}
