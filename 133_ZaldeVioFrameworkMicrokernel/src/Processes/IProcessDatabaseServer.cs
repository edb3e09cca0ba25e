namespace ZaldeVio.Framework.Microkernel.Processes
{
    /// <summary>
    /// The database server process that the persistence extension starts; the processes manager
    /// reports its id and restarts it.
    /// </summary>
    public interface IProcessDatabaseServer : IResettableProcess
    {
    }
}
