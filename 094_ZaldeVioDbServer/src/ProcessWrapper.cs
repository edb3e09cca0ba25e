/*
 * Any exception from the lookup, such as an id with no running process, gives false and a null
 * process.
 */
using System.Diagnostics;

namespace ZaldeVio.DbServer
{
    public class ProcessWrapper : IProcess
    {
        public bool TryGetProcessById(int id, out Process process)
        {
            process = null;

            try
            {
                process = Process.GetProcessById(id);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
