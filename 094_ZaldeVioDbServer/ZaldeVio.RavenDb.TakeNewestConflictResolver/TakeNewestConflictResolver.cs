namespace ZaldeVio.RavenDb.TakeNewestConflictResolver
{
    /// <summary>
    /// The conflict resolver plug-in of the database server. DatabaseServerFactory copies its assembly into the
    /// server's plugins folder; the stand-in server keeps one copy of each document, so no conflict reaches it and
    /// it has no members.
    /// </summary>
    public class TakeNewestConflictResolver
    {
    }
}
