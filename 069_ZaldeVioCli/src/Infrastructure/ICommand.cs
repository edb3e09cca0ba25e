namespace ZaldeVio.Cli.Infrastructure
{
    /// <summary>
    /// Exposes members allowing a <see cref="Bootstrapper"/> to request for the invocation of an executable command.
    /// </summary>
    public interface ICommand
    {
        /// <summary>
        /// Executes a command.
        /// </summary>
        /// <param name="arguments">The argument list.</param>
        /// <returns>The execution results.</returns>
        int Execute(string[] arguments);
    }
}
