using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using ZaldeVio.Cli.Infrastructure;

namespace ZaldeVio.Cli
{
    /// <summary>
    /// MEF-based extensible command line parser.
    /// </summary>
    /// <remarks>
    /// This class contains the imports: this is where extensions are configured.
    /// </remarks>
    public class Bootstrapper : IDisposable
    {
        #region Constructor

        /// <summary>
        /// Private so instances come only from CreateNew, which composes the imports.
        /// </summary>
        private Bootstrapper()
        {
            var catalog = new AssemblyCatalog(typeof (Bootstrapper).Assembly);
            CompositionContainer = new CompositionContainer(catalog);
        }

        #endregion

        #region Imports

        /// <summary>
        /// Typed import picks the single HelpCommand export rather than any of the ICommand
        /// exports.
        /// </summary>
        [Import(typeof(HelpCommand))] // explicit typing required as HelpCommand is a command: it is also exported as ICommand
        public Lazy<ICommand> HelpCommand { get; set; }

        /// <summary>
        /// Every ICommand export, help included; the metadata is read without creating the command.
        /// </summary>
        [ImportMany]
        public Lazy<ICommand, ICommandMetadata>[] Commands { get; set; }

        #endregion

        private CompositionContainer CompositionContainer { get; set; }

        /// <summary>
        /// Instantiates the commands and composes the <see cref="Bootstrapper"/> container.
        /// </summary>
        /// <returns>A new instance of the <see cref="Bootstrapper"/> type.</returns>
        public static Bootstrapper CreateNew()
        {
            var bootstrapper = new Bootstrapper();
            // Must run before Execute, or HelpCommand and Commands stay null.
            AttributedModelServices.ComposeParts(bootstrapper.CompositionContainer, bootstrapper); // satisfies the imports of the composition container parts
            return bootstrapper;
        }

        /// <summary>
        /// Executes a command.
        /// </summary>
        /// <param name="arguments">The argument list.</param>
        /// <returns>
        /// Returns <c>0</c> if the execution succeeded.
        /// Returns <c>1</c> if the commandline doesn't have any arguments, and the <see cref="HelpCommand"/> was executed.
        /// Returns <c>2</c> if the command name (first arguments) was not recognized, and the <see cref="HelpCommand"/> was executed.
        /// </returns>
        public int Execute(string[] arguments)
        {
            // No arguments: print usage and return 1, so scripts can tell it apart from a
            // successful command.
            if (arguments.Length == 0)
            {
                HelpCommand.Value.Execute(arguments);
                return 1;
            }

            // The first argument is the command name; the command itself receives the whole array,
            // name included.
            var name = arguments[0];
            var command = GetCommand(name);
            
            if (command != null)
            {
                return command.Execute(arguments);
            }
            
            // Unknown name: report it, print usage, return 2.
            Console.WriteLine(string.Format("'{0}' is not a valid command.{1}", name, Environment.NewLine));
            HelpCommand.Value.Execute(arguments);
            return 2;
        }

        /// <summary>
        /// Disposes the <see cref="CompositionContainer"/>.
        /// </summary>
        public void Dispose()
        {
            CompositionContainer.Dispose();
        }

        /// <summary>
        /// Gets the command exporting the specifed command name.
        /// </summary>
        /// <param name="commandName">The command name to look for.</param>
        /// <returns>The corresponding command instance.</returns>
        private ICommand GetCommand(string commandName)
        {
            foreach (var lazy in Commands)
            {
                // Case-insensitive, so "STOP" and "stop" both match; with duplicate names the
                // first export found wins.
                if (string.Equals(lazy.Metadata.Name, commandName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return lazy.Value; // because it's a Lazy<T>, only the executing command gets instantiated.
                }
            }

            // Null makes Execute fall back to help with code 2.
            return null;
        }
    }
}
