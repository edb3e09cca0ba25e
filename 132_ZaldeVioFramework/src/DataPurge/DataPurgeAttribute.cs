/*
 * Marks a class, repeatably and inherited, as a data purge plugin with a Term and an optional
 * entity type. The Type constructor turns the type into a TypeDescriptor by explicit cast, and the
 * Term-only constructor leaves Entity unset.
 */
using ZaldeVio.Framework.Configuration;
using System;

namespace ZaldeVio.Framework.DataPurge
{
    /// <summary>
    /// A MEF metadata attribute describing a data purge plugin.
    /// </summary>
    [Serializable]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class DataPurgeAttribute : PluginMetaDataAttribute
    {
        public TypeDescriptor Entity { get; set; }

        public Term Term { get; set; }

        internal DataPurgeAttribute() { }

        public DataPurgeAttribute(Type entityType, Term term)
        {
            Entity = (TypeDescriptor) entityType;
            Term = term;
        }

        public DataPurgeAttribute(Term term) { Term = term; }
    }
}
