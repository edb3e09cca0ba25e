using System;
using System.Linq;
using System.Reflection;
using ZaldeVio.Framework;

namespace ZaldeVio.Drivers
{
    /// <summary>
    /// Resolves the product's assemblies from the ones already loaded in the current application domain.
    /// </summary>
    internal class AssemblyResolver
    {
        private static readonly Assembly FrameworkAssembly;
        private static readonly string FrameworkAssemblyName;

        static AssemblyResolver()
        {
            FrameworkAssembly = typeof(IPlugin).Assembly;
            FrameworkAssemblyName = FrameworkAssembly.GetName().Name;
        }

        /// <summary>
        /// Handler for AppDomain.AssemblyResolve; returning null lets the runtime go on to fail or
        /// try other handlers.
        /// </summary>
        public static Assembly AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Only names beginning with "ZaldeVio." are handled; everything else is left to other
            // resolvers.
            if (!args.Name.StartsWith("ZaldeVio."))
            {
                return null;
            }
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            // An exact full-name match, version and key included, is preferred before falling back
            // to the simple name.
            var assembly = assemblies.FirstOrDefault(@as => @as.FullName == args.Name);
            if (assembly != null)
            {
                return assembly;
            }
            var assemblyName = new AssemblyName(args.Name).Name;
            if (assemblyName == FrameworkAssemblyName)
            {
                return FrameworkAssembly;
            }
            // Any loaded assembly with the same simple name is accepted, whatever its version.
            return assemblies.FirstOrDefault(@as => @as.GetName().Name == assemblyName);
        }
    }
}
