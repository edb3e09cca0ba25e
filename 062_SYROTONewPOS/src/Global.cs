using System.Collections.Generic;
using System.Configuration;

namespace SYROTO.NewPOS
{
    /// <summary>
    /// The kiosk's process-wide state: the session values (keys of Constants.Session) and the
    /// settings of the application configuration file.
    /// </summary>
    public static class Global
    {
        public static readonly SessionState Session = new SessionState();

        /// <summary>
        /// The appSettings value of the key, or the default when the key is not set.
        /// </summary>
        public static string GetConfig(string key, string defaultValue)
        {
            return ConfigurationManager.AppSettings[key] ?? defaultValue;
        }

        /// <summary>
        /// Session values by key. Add replaces a value that is already there; Get returns null for
        /// a missing key.
        /// </summary>
        public class SessionState
        {
            private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

            public object this[string key]
            {
                get { return Get(key); }
                set { lock (_values) _values[key] = value; }
            }

            public void Add(string key, object value) { this[key] = value; }

            public object Get(string key)
            {
                object value;
                lock (_values) return _values.TryGetValue(key, out value) ? value : null;
            }

            public bool ContainsKey(string key) { lock (_values) return _values.ContainsKey(key); }

            public bool Remove(string key) { lock (_values) return _values.Remove(key); }
        }
    }
}
