/*
 * Loads assemblies that are packed as embedded resources of the running assembly.
 * OnResolveAssembly has the shape of an AppDomain.AssemblyResolve handler, and a null return means
 * the name was not resolved.
 */
using System;
using System.Linq;
using System.Reflection;
using System.IO;

namespace Alridex.ORB
{    
    public class ProgramBase
    {
        protected static Assembly OnResolveAssembly(object sender, ResolveEventArgs e)
        {
            var thisAssembly = Assembly.GetExecutingAssembly();

            //Get the Name of the AssemblyFile
            var assemblyName = new AssemblyName(e.Name);
            // For a requested name such as "Foo.Core, Culture=neutral", AssemblyName keeps only
            // "Foo.Core", which gives "Foo.Core.dll".
            var dllName = assemblyName.Name + ".dll";

            // The suffix match lets a resource name carry any prefix before the file name. When
            // several resources match, only the first one is used.
            var resources = thisAssembly.GetManifestResourceNames().Where(s => s.EndsWith(dllName));
            if (resources.Any())
            {                
                var resourceName = resources.First();
                using (var stream = thisAssembly.GetManifestResourceStream(resourceName))
                {
                    if (stream == null) return null;
                    // The whole resource is copied into one byte array and loaded from memory with
                    // Assembly.Load(byte[]).
                    var block = new byte[stream.Length];

                    try
                    {
                        stream.Read(block, 0, block.Length);
                        return Assembly.Load(block);
                    }
                    catch (IOException ex)
                    {
                        // Read and load failures are written to the console and turned into a null
                        // result, so resolution fails for this name only.
                        Console.WriteLine(string.Format("Assembly {0} could no be read on embedded resource. Error {1}", dllName, ex.Message));
                        return null;
                    }
                    catch (BadImageFormatException ex)
                    {
                        Console.WriteLine(string.Format("Assembly {0} found on embedded resource but with wrong format. Error {1}", dllName, ex.Message));
                        return null;
                    }                    
                }
            }

            Console.WriteLine(string.Format("Assembly {0} not found on embedded resource", dllName));
            return null;
        }
    }
}
