using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Raven.Client.Document;
using Xunit;
using ZaldeVio.DbServer;

namespace ZaldeVio.Persistence.Tests
{
    public class DbServerTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "dbserver-tests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }

        /// <summary>Starts the server as its parent does: with its named events reset (here, new names).</summary>
        private DatabaseServer Start(DatabaseServerOptions options)
        {
            var id = Guid.NewGuid().ToString("N");
            options.InitializedEventName = "init" + id;
            options.ShutdownEventName = "shutdown" + id;
            var server = new DatabaseServer(options);
            new Thread(server.Run) { IsBackground = true }.Start();
            Assert.True(new EventWaitHandle(false, EventResetMode.ManualReset, options.InitializedEventName).WaitOne(TimeSpan.FromSeconds(30)));
            return server;
        }

        [Fact]
        public void The_database_server_keeps_its_documents_in_its_folder_across_a_clean_shutdown()
        {
            var options = new DatabaseServerOptions
            {
                Port = Ports.Free(), Folder = Path.Combine(_folder, "Database"), ParentProcessId = Process.GetCurrentProcess().Id,
                MutexName = "mutex" + Guid.NewGuid().ToString("N"), MiniDumpOutputPath = _folder, RavenPluginsDirectory = "RavenPlugins"
            };
            var url = "http://127.0.0.1:" + options.Port;

            using (var server = Start(options))
            using (var session = new DocumentStore { Url = url, DefaultDatabase = "pos1.Microkernel" }.Initialize().OpenSession())
            {
                session.Store(new Note { Text = "kept" }, "notes/1");
                session.SaveChanges();
            }
            Assert.True(File.Exists(Path.Combine(_folder, DatabaseServer.CleanShutdownFileName)));

            using (Start(options))
            using (var session = new DocumentStore { Url = url, DefaultDatabase = "pos1.Microkernel" }.Initialize().OpenSession())
                Assert.Equal("kept", session.Load<Note>("notes/1").Text);
        }

        [Fact]
        public void The_conflict_resolver_is_copied_into_a_plugins_folder_given_by_its_full_path()
        {
            var plugins = Path.Combine(_folder, "RavenPlugins" + Guid.NewGuid().ToString("N"));
            new DatabaseServerFactory().Create(Ports.Free(), _folder, true, plugins);

            Assert.True(File.Exists(Path.Combine(plugins, "ZaldeVio.RavenDb.TakeNewestConflictResolver.dll")));
        }
    }
}
