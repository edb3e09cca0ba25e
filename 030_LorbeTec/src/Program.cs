using System.ServiceProcess;
using System.Timers;

namespace LorbeTec
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            // Runs Client as the only Windows service in this process.
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] 
			{ 
				new Client() 
			};
            ServiceBase.Run(ServicesToRun);

        }
    }
}
