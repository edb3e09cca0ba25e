/*
 * Named string properties that are loaded from arguments, read singly, typed or all together, and
 * set singly or in bulk.
 */
namespace ZaldeVio.Framework.InternalServices
{
    using System.Collections.Generic;
    using JetBrains.Annotations;

    public interface ISystemProperties
    {
        void AddFromArguments([NotNull] IEnumerable<string> args);

        string Get([NotNull] string name, string defaultValue = null);

        /// <summary>
        /// Get("x", "y") binds to the string overload, because overload resolution prefers the
        /// non-generic method.
        /// </summary>
        T Get<T>([NotNull] string name, T defaultValue = default(T));

        IEnumerable<KeyValuePair<string, string>> GetAll();

        void Set([NotNull] string name, string value);

        void SetMany([NotNull] IEnumerable<KeyValuePair<string, string>> properties);
    }
}
