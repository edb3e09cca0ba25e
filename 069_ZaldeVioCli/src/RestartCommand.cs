/*
 * Command "restart" posts to the service's restart endpoint, at the optional address in the second
 * argument or the client's default, and returns the client's code.
 */
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Cli.Infrastructure;

namespace ZaldeVio.Cli
{
    [ExportCommand("restart", Description = "Restarts the NP# execution.")]
    public class RestartCommand : ICommand
    {
        [Import]
        public IZaldeVioHttpClient ZaldeVioHttpClient { get; set; }

        public int Execute(string[] arguments)
        {
            var baseAddress = arguments.ElementAtOrDefault(1); // arguments[1] optional
            return ZaldeVioHttpClient.Post(baseAddress, "microkernel/Restart");
        }
    }
}
