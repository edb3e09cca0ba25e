/*
 * Starts the WPF application after hooking assembly resolution. Any assembly the runtime cannot
 * find in the application folder is then loaded from a DLL embedded as a manifest resource. An
 * exception escaping App.Main is shown in a message box.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Alridex.Utils;
using taldero.Module;
using Alridex.Messages.ORB;
using System.Windows;
using System.Windows.Threading;

namespace Alridex.MiniORB
{
    public class ProgramBase
    {
        #region Protected Methods
        /// <summary>
        /// Picks the first manifest resource whose name ends with "&lt;simple name&gt;.dll". It
        /// returns null when nothing matches or loading fails, so the runtime reports the original
        /// load failure.
        /// </summary>
        protected static Assembly OnResolveAssembly(object sender, ResolveEventArgs e)
        {
            Assembly thisAssembly = Assembly.GetExecutingAssembly();

            // Get the Name of the AssemblyFile
            var assemblyName = new AssemblyName(e.Name);
            var dllName = assemblyName.Name + ".dll";

            // Load from Embedded Resources - This function is not called if the Assembly is in the Application Folder
            var resources = thisAssembly.GetManifestResourceNames().Where(s => s.EndsWith(dllName));
            if (resources.Any())
            {
                // 99% of cases will only have one matching item, but if you don't,
                // you will have to change the logic to handle those cases.
                var resourceName = resources.First();
                using (var stream = thisAssembly.GetManifestResourceStream(resourceName))
                {
                    if (stream == null) return null;
                    // The buffer is sized from the stream length, and the whole resource is read
                    // with one Read call.
                    var block = new byte[stream.Length];

                    try
                    {
                        stream.Read(block, 0, block.Length);
                        // Loads the assembly from the raw bytes. It is not loaded from a file
                        // path.
                        return Assembly.Load(block);
                    }
                    catch (IOException ioex)
                    {
                        Console.WriteLine($@"Assembly {dllName} could no be read on embedded resource. Error {ioex.Message}");
                        return null;
                    }
                    catch (BadImageFormatException exImg)
                    {
                        Console.WriteLine($@"Assembly {dllName} found on embedded resource but with wrong format. Error {exImg.Message}");
                        return null;
                    }
                }
            }
            Console.WriteLine($@"Assembly {dllName} not found on embedded resource");
            return null;
        }
        #endregion
    }

    public class Program : ProgramBase
    {
        #region Public Methods

        [STAThread]
        public static void Main(string[] args)
        {
            try
            {
                // Registered before App.Main so that assemblies the application needs during
                // startup can already be resolved from resources.
                AppDomain.CurrentDomain.AssemblyResolve += OnResolveAssembly;
                App.Main();
            }
            catch (Exception e)
            {
                // Shows startup failures to the user, because the application cannot continue.
                MessageBox.Show("Exception found: " + e.Message);
            }
        }
        #endregion
    }
}
