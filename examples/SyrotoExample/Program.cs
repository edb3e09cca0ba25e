// Example for 061-063 SYROTO: does the part of the self-order kiosk program (not in the tree). It hosts 063's
// promotions receiving service as 062's ServiceHostManager does (net.tcp, port 8090 of Constants.DefaultValues),
// lets the store's sender push localpromotions.xml to it, then publishes an analytics event to the ZaldeVio
// kernel's message hub at Constants.CSOAnalyticsDefaultValues' address (127.0.0.1:8123, the README start of 018;
// another host:port as the first argument).
// The received file goes to ..\PosData\ (run with MONO_IOMAP=all from bin/Debug); the kiosk logs through log4net.
using System;
using System.IO;
using System.ServiceModel;
using SYROTO.Common;
using SYROTO.NewPOS.Entities.Analytics;
using SYROTO.Services.Analytics.Publisher;
using SYROTO.Services.Promotions;

class Program
{
    static void Main(string[] args)
    {
        log4net.Config.BasicConfigurator.Configure();
        LocalPromotions.LocalPromotionsUpdated += path => Console.WriteLine("local promotions updated: {0}", Path.GetFullPath(path));

        // ServiceHostManager.StartPromotionsFileService
        string receiveServiceUri = string.Format(Constants.DefaultValues.receiveFileServiceUri, "127.0.0.1");
        ServiceHost serviceHost = new ServiceHost(typeof(ReceiveFileService), new Uri(receiveServiceUri));
        serviceHost.Open();
        Console.WriteLine("promotions service listening on {0}", receiveServiceUri);

        // The store's sender: reads the kiosk's timestamp and pushes the file.
        var factory = new ChannelFactory<IReceiveFileService>("ReceiveFile");
        IReceiveFileService sender = factory.CreateChannel();
        Console.WriteLine("kiosk's promotions timestamp before: {0}", sender.GetCurrentLocalPromotionsTimestamp() ?? "(none)");
        using (Stream file = File.OpenRead("localpromotions.xml"))
            sender.ReceiveLocalPromotions(file);
        Console.WriteLine("kiosk's promotions timestamp after: {0}", sender.GetCurrentLocalPromotionsTimestamp());
        factory.Close();
        serviceHost.Close();

        // The kiosk's analytics: one event to the message hub (the kiosk's analyticsSvcUri setting: the first argument).
        var publisher = new AnalyticsPublisher(args.Length > 0 ? args[0] : Constants.CSOAnalyticsDefaultValues[Constants.CSOAnalytics.AnalyticsSvcUri]);
        var message = new EventMessage { Topic = "kiosk.analytics", TimeStamp = DateTime.Now.ToString("yyyyMMddHHmmss"), EventCategory = "Promotions", EventAction = EventAction.OnClick.GetEventName(), EventLabel = "promotion 7" };
        publisher.PublishData(message);
        Console.WriteLine("published to {0}: {1}", publisher.Uri, message.ToJSON());
    }
}
