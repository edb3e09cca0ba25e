using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Xunit;
using ZaldeVio.Contracts.FileSync;
using ZaldeVio.Contracts.FileSync.Enum;
using ZaldeVio.Contracts.FileSync.Messages;
using ZaldeVio.Contracts.FileSync.Model;

namespace ZaldeVio.Plugins.Tests
{
    public class FileSyncTests
    {
        [Fact]
        public void A_watched_file_is_announced_on_the_hub_and_so_is_its_change()
        {
            using (var kernel = PluginKernel.Start("FileSync"))
            {
                var sent = new BlockingCollection<FileSyncNotificationMessage>();
                kernel.Hub.Subscribe<FileSyncNotificationMessage>(FileSyncNotificationMessage.DefaultTopic, sent.Add);
                File.WriteAllText(Path.Combine(kernel.DataFolder, "sync.txt"), "one");

                kernel.Channel<IFileSync>().WatchFile("sync.txt");
                Assert.True(sent.TryTake(out var watch, 10000), kernel.Log);
                Assert.Equal(kernel.InstanceName, watch.OriginInstanceName);
                Assert.Equal(FileSyncActions.Watch, watch.Infos.Single().Action);

                File.WriteAllText(Path.Combine(kernel.DataFolder, "sync.txt"), "two");
                Assert.True(sent.TryTake(out var modify, 10000), kernel.Log);
                Assert.Equal(FileSyncActions.Modify, modify.Infos.First().Action);
            }
        }

        [Fact]
        public void DownloadFile_gives_a_watched_file_and_refuses_one_not_watched()
        {
            using (var kernel = PluginKernel.Start("FileSync"))
            {
                File.WriteAllText(Path.Combine(kernel.DataFolder, "sync.txt"), "content");
                // Over HTTP: Mono's WCF web client cannot read a raw Stream reply ("NotImplementedException: Raw").
                Assert.NotEqual(HttpStatusCode.OK, kernel.Send("POST", "services/IFileSync/DownloadFile", "\"sync.txt\"").Key);

                kernel.Channel<IFileSync>().WatchFiles("sync.txt");
                var download = kernel.Send("POST", "services/IFileSync/DownloadFile", "\"sync.txt\"");
                Assert.Equal(HttpStatusCode.OK, download.Key);
                Assert.Equal("content", download.Value);
            }
        }

        [Fact]
        public void A_delete_from_another_instance_removes_the_file_but_not_one_outside_the_data_folder()
        {
            using (var kernel = PluginKernel.Start("FileSync"))
            {
                var inside = Path.Combine(kernel.DataFolder, "gone.txt");
                var outside = Path.Combine(kernel.Folder, "kept.txt");
                File.WriteAllText(inside, "x");
                File.WriteAllText(outside, "x");

                kernel.Hub.PublishAsync(new FileSyncNotificationMessage
                {
                    OriginInstanceName = "other",
                    Infos = new[]
                    {
                        new FileSyncNotificationInfo { FilePath = "../kept.txt", Action = FileSyncActions.Delete },
                        new FileSyncNotificationInfo { FilePath = "gone.txt", Action = FileSyncActions.Delete }
                    }
                }).Wait(10000);
                for (int i = 0; i < 100 && File.Exists(inside); i++) Thread.Sleep(100);

                Assert.False(File.Exists(inside), kernel.Log);
                Assert.True(File.Exists(outside));
                kernel.AssertLogged("Ignoring ../kept.txt, it is outside of the data folder.");
            }
        }
    }
}
