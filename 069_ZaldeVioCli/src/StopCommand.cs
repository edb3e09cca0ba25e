/*
 * Command "stop" posts an empty request to the service's stop endpoint, at the address given as
 * the second argument or the client's default. It returns the client's result code as the exit
 * code.
 */
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Cli.Infrastructure;

namespace ZaldeVio.Cli
{
    [ExportCommand("stop", Description = "Stops the NP# execution.")]
    public class StopCommand : ICommand
    {
        [Import]
        public IZaldeVioHttpClient ZaldeVioHttpClient { get; set; } // satisfies the contract for IZaldeVioHttpClient

        public int Execute(string[] arguments)
        {
            var baseAddress = arguments.ElementAtOrDefault(1); // arguments[1] optional
            return ZaldeVioHttpClient.Post(baseAddress, "microkernel/Stop");
        }
    }
}
