namespace ZaldeVio.Framework.Microkernel.MediaDb
{
    /// <summary>
    /// Media Repository Factory.
    /// </summary>
    public interface IMediaRepositoryFactory
    {
        /// <summary>
        /// Gets the media repository.
        /// </summary>
        /// <param name="path">The database path.</param>
        /// <param name="locale">The locale.</param>
        /// <returns>The repository</returns>
        IMediaRepository GetMediaRepository(string path, string locale);
    }
}
