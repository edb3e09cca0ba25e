/*
 * Blocks until the task ends and returns that same task. Wait throws if the task faulted.
 */
using System.Threading.Tasks;

namespace ZaldeVio.Drivers.Pos.Ui.Extensions
{
    public static class TaskExtensions
    {
        public static Task<T> WaitCompletion<T>(this Task<T> task)
        {
            task.Wait();
            return task;
        }
    }
}
