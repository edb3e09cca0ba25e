/*
 * Prints usage text that lists every exported command in alphabetical order, with names padded to
 * a common width and followed by their descriptions. It imports all ICommand exports, including
 * its own "help" export, and reads only their metadata, so listing a command does not instantiate
 * it.
 */
using System;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZaldeVio.Cli.Infrastructure;

namespace ZaldeVio.Cli
{
    /// <summary>
    /// Also exported under its concrete type, which is the export that Bootstrapper's HelpCommand
    /// import binds to.
    /// </summary>
    [Export(typeof (HelpCommand))]
    [ExportCommand("help", Description = "Prints the usage.")]
    public class HelpCommand : ICommand
    {
        #region Imports

        [ImportMany]
        public Lazy<ICommand, ICommandMetadata>[] Commands { get; set; } // commands

        #endregion

        private IEnumerable<string> CommandDescriptions
        {
            get
            {
                // Width of the longest name: the names help, stop, restart and healthcheck give
                // 11, so "help" is padded to 11 characters before the tab.
                var maxLen = Commands.Max(lazy => lazy.Metadata.Name.Length);
                var ordered = Commands.OrderBy(lazy => lazy.Metadata.Name, StringComparer.InvariantCultureIgnoreCase);

                foreach (var lazy in ordered)
                {
                    var metadata = lazy.Metadata;
                    var name = metadata.Name;
                    // This is the built-in int overload of PadRight, which pads with spaces, not
                    // the char extension.
                    yield return string.Format("{0}\t{1}", name.PadRight(maxLen), metadata.Description);
                }
            }
        }

        private string Usage
        {
            get
            {
                var assemblyName = typeof (Program).Assembly.GetName().Name;
                var sb = new StringBuilder(string.Format("Usage: {0} <command>{1}{2}", assemblyName, Environment.NewLine, Environment.NewLine))
                    .AppendLine("Available commands:");
                return CommandDescriptions.Aggregate(sb, (builder, command) => builder.AppendLine(command)).ToString();
            }
        }

        public int Execute(string[] arguments)
        {
            Console.WriteLine(Usage);
            // Always returns 0; Bootstrapper returns its own codes when it runs help itself.
            return 0;
        }
    }
}
