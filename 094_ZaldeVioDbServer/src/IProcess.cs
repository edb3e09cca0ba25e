/*
 * Looks up a process by id, returning a success flag and the process.
 */
using System.Diagnostics;

namespace ZaldeVio.DbServer
{
    public interface IProcess
    {
        bool TryGetProcessById(int id, out Process process);
    }
}
