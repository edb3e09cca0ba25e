using System.IO;
using System.Threading.Tasks;
using TestHarness.Log;
using Xunit;

namespace StoreTools.Tests
{
    public class FileTraceListenerTests
    {
        [Fact]
        public void A_write_that_fails_on_the_log_file_does_not_block_the_next_write()
        {
            string dir = TestDir.Create("tracelog");
            var listener = new FileTraceListener(Path.Combine(dir, Path.GetFileName(dir) + ".log"));
            // The log folder goes away under the open listener, so opening the file for each write fails.
            Directory.Delete(dir, true);

            Assert.ThrowsAny<IOException>(() => listener.WriteLine("first"));
            Assert.True(Task.Run(() => Assert.ThrowsAny<IOException>(() => listener.WriteLine("second"))).Wait(10000), "the second write waits forever");
        }
    }
}
