/*
 * Command "healthcheck" posts an empty request to the service's ping endpoint and returns the HTTP
 * client's result code as the process exit code.
 */
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Cli.Infrastructure;

namespace ZaldeVio.Cli
{
    [ExportCommand("healthcheck", Description = "Checks whether an NP# is properly running.")]
    public class HealthCheckCommand : ICommand
    {
        [Import]
        public IZaldeVioHttpClient ZaldeVioHttpClient { get; set; }

        /// <summary>
        /// The address is the optional second argument, since the first is the command name itself.
        /// </summary>
        public int Execute(string[] arguments)
        {
            var baseAddress = arguments.ElementAtOrDefault(1); // arguments[1] optional
            return ZaldeVioHttpClient.Post(baseAddress, "microkernel/Ping");
        }
    }
}
