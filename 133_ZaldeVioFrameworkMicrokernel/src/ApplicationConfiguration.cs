using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace ZaldeVio.Framework.Microkernel
{
    /// <summary>
    /// The application configuration (app.config) of a plugin's application domain. It tells the
    /// runtime where each strong-named assembly that the plugin references is (its code base), so
    /// the domain loads the plugin's own copies from the plugin folder.
    /// </summary>
    public static class ApplicationConfiguration
    {
        private static readonly XNamespace AssemblyBinding = "urn:schemas-microsoft-com:asm.v1";

        /// <summary>The configuration of a domain with no assembly of its own, e.g. the discovery domain.</summary>
        public static byte[] DefaultConfigurationBytes
        {
            get { return GetConfiguration(Enumerable.Empty<AssemblyDescriptor>()).ToByteArray(); }
        }

        public static XElement GetConfiguration(IEnumerable<AssemblyDescriptor> referencedAssemblies)
        {
            var dependentAssemblies =
                from assembly in referencedAssemblies ?? Enumerable.Empty<AssemblyDescriptor>()
                where !string.IsNullOrEmpty(assembly.PublicKeyToken) && !string.IsNullOrEmpty(assembly.CodeBase)
                let name = new AssemblyName(assembly.FullName)
                where name.Version != null
                select new XElement(AssemblyBinding + "dependentAssembly",
                    new XElement(AssemblyBinding + "assemblyIdentity",
                        new XAttribute("name", name.Name),
                        new XAttribute("publicKeyToken", assembly.PublicKeyToken),
                        new XAttribute("culture", string.IsNullOrEmpty(name.CultureName) ? "neutral" : name.CultureName)),
                    new XElement(AssemblyBinding + "codeBase",
                        new XAttribute("version", name.Version.ToString()),
                        new XAttribute("href", assembly.CodeBase)));

            return new XElement("configuration",
                new XElement("startup", new XElement("supportedRuntime", new XAttribute("version", "v4.0"), new XAttribute("sku", ".NETFramework,Version=v4.8"))),
                new XElement("runtime", new XElement(AssemblyBinding + "assemblyBinding", dependentAssemblies)));
        }
    }
}
