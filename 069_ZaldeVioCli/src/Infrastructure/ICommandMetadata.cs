namespace ZaldeVio.Cli.Infrastructure
{
    /// <summary>
    /// Exposes metadata for an <see cref="ICommand"/> type.
    /// </summary>
    public interface ICommandMetadata 
    {
        /// <summary>
        /// The name of the command.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// A description of the command.
        /// </summary>
        string Description { get; }
    }
}
