using System;

namespace ZaldeVio.Framework.Microkernel.Plugins
{
    /// <summary>
    /// Keychain that authorizes all types of plugins.
    /// </summary>
    public class AlwaysAuthorizedKeychain : MarshalByRefObject, IKeychain
    {
        /// <summary>
        /// The only one instance of this type.
        /// </summary>
        public static readonly AlwaysAuthorizedKeychain Instance = new AlwaysAuthorizedKeychain();

        /// <summary>
        /// It is always true because this keychain authorizes all types of plugins.
        /// </summary>
        public bool IsAuthorized(PluginDescriptor pluginDescriptor)
        {
            // Every plug-in descriptor is accepted.
            return true;
        }

        /// <summary>
        /// It is always true because this keychain authorizes all types of plugins.
        /// </summary>
        public bool IsAuthorized(AssemblyDescriptor assemblyDescriptor)
        {
            // Every assembly descriptor is accepted.
            return true;
        }
    }
}
