using System.Net;
using ZaldeVio.Cli;
using Xunit;

namespace ZaldeVio.Clients.Tests
{
    public class CliTests
    {
        private static int Run(params string[] args)
        {
            using (var bootstrapper = Bootstrapper.CreateNew())
            {
                return bootstrapper.Execute(args);
            }
        }

        [Fact]
        public void Healthcheck_posts_ping_under_a_custom_base_segment()
        {
            using (var server = new Loopback((ctx, body) =>
            {
                if (ctx.Request.Url.AbsolutePath != "/custom/microkernel/Ping") ctx.Response.StatusCode = 404;
                return "";
            }))
            {
                Assert.Equal(0, Run("healthcheck", "127.0.0.1:" + server.Port + "/custom"));
                Assert.Equal(new[] { "POST /custom/microkernel/Ping " }, server.Seen);
            }
        }

        [Fact]
        public void Exit_codes_tell_bad_uri_http_error_and_refused_connection_apart()
        {
            using (var server = new Loopback((ctx, body) => { ctx.Response.StatusCode = 500; return ""; }))
            {
                Assert.Equal(2, Run("healthcheck", "http://127.0.0.1:" + server.Port + "/zaldevio/"));
            }
            Assert.Equal(3, Run("stop", "http://127.0.0.1:" + Loopback.FreePort() + "/zaldevio/"));
            Assert.Equal(1, Run("restart", "ftp://127.0.0.1/zaldevio/"));
            Assert.Equal(2, Run("nosuchcommand"));
        }
    }
}
