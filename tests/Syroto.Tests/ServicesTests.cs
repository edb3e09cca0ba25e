using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using SYROTO.Common;
using SYROTO.NewPOS.Entities.Analytics;
using SYROTO.Services.Analytics;
using SYROTO.Services.Analytics.Publisher;
using SYROTO.Services.Promotions;
using SYROTO.Services.Promotions.Events;
using Xunit;

namespace Syroto.Tests
{
    // LocalPromotions keeps its files at ..\PosData relative to the working directory, so these
    // tests run in one class (one at a time) from a fresh folder.
    public class ServicesTests : IDisposable
    {
        private readonly string _oldDirectory = Directory.GetCurrentDirectory();
        private readonly string _root = Path.Combine(Path.GetTempPath(), "syroto-" + Guid.NewGuid().ToString("N"));

        public ServicesTests()
        {
            Directory.CreateDirectory(Path.Combine(_root, "bin"));
            Directory.CreateDirectory(Path.Combine(_root, "PosData"));
            Directory.SetCurrentDirectory(Path.Combine(_root, "bin"));
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(_oldDirectory);
            Directory.Delete(_root, true);
        }

        private static Stream Text(string s) { return new MemoryStream(Encoding.UTF8.GetBytes(s)); }

        [Fact]
        public void ReceivedPromotionsFileIsStoredAndItsTimestampReadBack()
        {
            string updated = null;
            Action<string> handler = path => updated = path;
            LocalPromotions.LocalPromotionsUpdated += handler;
            try
            {
                var service = new ReceiveFileService();
                Assert.Null(service.GetCurrentLocalPromotionsTimestamp());

                service.ReceiveLocalPromotions(Text("<Promotions timestamp=\"20261213101500\"><Promotion id=\"7\"/></Promotions>"));

                var stored = Path.Combine(_root, "PosData", "localpromotions-db.xml");
                Assert.Contains("<Promotion id=\"7\"/>", File.ReadAllText(stored));
                Assert.NotNull(updated);
                Assert.True(LocalPromotions.LocalPromotionsFileExists());
                Assert.Equal("20261213101500", service.GetCurrentLocalPromotionsTimestamp());
            }
            finally { LocalPromotions.LocalPromotionsUpdated -= handler; }
        }

        [Fact]
        public void ReceivedImagesFileIsParsedAndLoadedBackFromFile()
        {
            const string images = "<Screens timestamp=\"5\"><Screen number=\"12\"><Button number=\"3\" bitmap=\"default.png\">"
                + "<Language code=\"en\"><bitmap>promo_en.png</bitmap></Language></Button></Screen></Screens>";
            ReplaceImagesEventArgs received = null;
            Action<ReplaceImagesEventArgs> handler = e => received = e;
            LocalPromotions.LocalPromotionImagesUpdated += handler;
            try
            {
                var service = new ReceiveFileService();
                service.ReceiveLocalPromotionsImages(Text(images));
                Assert.Equal("5", service.GetCurrentLocalPromotionsImagesTimestamp());

                received = null;
                LocalPromotions.LoadLocalPromotionsImagesFromFile();

                var replacement = Assert.Single(received.ImageReplacements);
                Assert.Equal(12, replacement.ScreenNumber);
                Assert.Equal(3, replacement.ButtonNumber);
                Assert.Equal("promo_en.png", replacement.ReplacementImageByLanguage["en"]);
            }
            finally { LocalPromotions.LocalPromotionImagesUpdated -= handler; }
        }

        [Fact]
        public void ReceivedImagesMayGiveTheLanguageBitmapAsAnAttribute()
        {
            ReplaceImagesEventArgs received = null;
            Action<ReplaceImagesEventArgs> handler = e => received = e;
            LocalPromotions.LocalPromotionImagesUpdated += handler;
            try
            {
                new ReceiveFileService().ReceiveLocalPromotionsImages(Text("<Screens timestamp=\"6\"><Screen number=\"12\">"
                    + "<Button number=\"3\" bitmap=\"default.png\"><Language code=\"en\" bitmap=\"promo_en.png\"/></Button></Screen></Screens>"));

                Assert.NotNull(received);
                Assert.Equal("promo_en.png", Assert.Single(received.ImageReplacements).ReplacementImageByLanguage["en"]);
            }
            finally { LocalPromotions.LocalPromotionImagesUpdated -= handler; }
        }

        [Fact]
        public void FilePublisherAppendsOneJsonLinePerMessage()
        {
            var path = Path.Combine(_root, "analytics.log");
            File.WriteAllText(path, "old\n");

            var publisher = new FilePublisher(path, true);
            publisher.PublishData(new EventMessage { Topic = "kiosk", EventCategory = "Menu" });
            publisher.PublishData(null);
            publisher.PublishData(new EventMessage { Topic = "kiosk", EventCategory = "Checkout" });

            var lines = File.ReadAllLines(path);
            Assert.Equal(2, lines.Length);
            Assert.Contains("\"EventCategory\":\"Menu\"", lines[0]);
            Assert.Contains("\"Topic\":\"kiosk\"", lines[1]);
        }

        [Fact]
        public void AnalyticsPublisherPostsJsonToTheMessageHub()
        {
            var listener = new HttpListener();
            int port = new Random().Next(20000, 60000);
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/zaldevio/messagehub/");
            listener.Start();
            try
            {
                var request = Task.Run(() =>
                {
                    var context = listener.GetContext();
                    string body, type = context.Request.ContentType, method = context.Request.HttpMethod;
                    using (var reader = new StreamReader(context.Request.InputStream)) body = reader.ReadToEnd();
                    context.Response.StatusCode = 200;
                    context.Response.Close();
                    return method + " " + context.Request.Url.AbsolutePath + " " + type + " " + body;
                });

                new AnalyticsPublisher("127.0.0.1:" + port).PublishData(new ScreenViewMessage { Topic = "kiosk" });

                Assert.True(request.Wait(10000));
                Assert.StartsWith("POST /zaldevio/messagehub/publish application/json {", request.Result);
                Assert.Contains("\"Topic\":\"kiosk\"", request.Result);
            }
            finally { listener.Close(); }
        }
    }
}
