/*
 * Entry point that composes the commands, runs the one named by the arguments, and returns its
 * code.
 */
namespace ZaldeVio.Cli
{
    public class Program
    {
        public static int Main(string[] args)
        {
            using (var container = Bootstrapper.CreateNew())
            {
                return container.Execute(args);
            }
        }
    }
}
