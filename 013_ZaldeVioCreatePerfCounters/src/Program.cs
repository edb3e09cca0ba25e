/*
 * Process entry point that forwards its command-line arguments unchanged to Program.Main.
 */
using ZaldeVio.PostInstall;

namespace ZaldeVio.CreatePerfCounters
{
    public class EntryPoint
    {
        public static void Main(string[] args)
        {
            Program.Main(args);
        }
    } // EntryPoint class
} // ZaldeVio.CreatePerfCounters namespace
