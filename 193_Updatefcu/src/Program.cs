/*
 * Entry point: runs one update pass, then the process ends.
 */
using Updatefcu;

namespace Updatefcu
{
    class Program
    {
        static void Main()
        {
            new update().BeginOfUpdate();
        }
    }
}
