using System;
using System.Linq;
using System.Threading;
using ZaldeVio.Sdk.Communicator;
using ZaldeVio.Sdk.Communicator.MessageHub;

namespace ZaldeVio.Drivers
{
  /// <summary>
  /// Helper class for native code that does not implement the callback interface
  /// </summary>
  public class CommunicationHelper : IDisposable
  {
    private const int IntervalBetweenAttemptsInSeconds = 5;

    #region Public Properties

    /// <summary>
    /// The Service Communicator client
    /// </summary>
    public IServiceCommunicator ServiceCommunicator { get; set; }

    /// <summary>
    /// The MessageClient
    /// </summary>
    public IMessageHubClient MessageHubClient { get; set; }

    /// <summary>
    /// The ServiceName that the CommunicationHelper will use.
    /// It's recommended that that name be "zaldeviodriver//[some_name]"
    /// </summary>
    public string ServiceName { get; set; }

    /// <summary>
    /// The Topic that the CommunicationHelper will use to subscribe
    /// for messages that happens on that specific topic
    /// </summary>
    public string Topic { get; set; }

    /// <summary>
    /// The SubTopic that the CommunicationHelper will use to subscribe
    /// for messages in that specific sub topic
    /// </summary>
    public string SubTopic { get; set; }

    /// <summary>
    /// The NodeName that the CommunicationHelper will use to referred as Target of the messages.
    /// </summary>
    public string NodeName { get; set; }

    /// <summary>
    /// The LogicalName that the CommunicationHelper will use to referred as Target of the messages.
    /// </summary>
    public string LogicalName { get; set; }

    /// <summary>
    /// The IP Address or Host Name where ZaldeVio is running
    /// </summary>
    public string HostAddress { get; set; }

    /// <summary>
    /// The Port that the HTTP Message Hub is listening
    /// </summary>
    public int PortNumber { get; set; }

    /// <summary>
    /// Function that the CommunicationHelper will executed when a new Message in the Topic + SubTopic is received
    /// </summary>
    public Action<string> ExecuteAction { get; set; }

    /// <summary>
    /// Max Attempts to see if ZaldeVio NP is running
    /// </summary>
    public int MaxAttempts = 500;
    #endregion

    #region Public Methods

    /// <summary>
    /// Initialize the CommunicationHelper based on the public properties
    /// </summary>
    /// <returns></returns>
    public bool Initialize()
    {
      //Setting AssemblyResolver to resolve dependency on Newtonsoft.Json
      AppDomain.CurrentDomain.AssemblyResolve += AssemblyResolver.AssemblyResolve;

      // Logged before validation, so a null ServiceName or NodeName still appears here as an empty
      // placeholder.
      NativeMethods.logInfoCSharp(
        string.Format("CommunicationHelper - Initializing Communicator for ServiceName: [{0}] NodeName: [{1}]",
                      ServiceName, NodeName));

      #region Validate if all properties are ok

      // Any() on a string enumerates its characters, so this rejects null and empty but accepts
      // whitespace-only names.
      if (NodeName == null || !NodeName.Any())
      {
        NativeMethods.logFatalCSharp("CommunicationHelper - NodeName can't be null or empty.");
        return false;
      }

      if (LogicalName == null || !LogicalName.Any())
      {
        NativeMethods.logFatalCSharp("CommunicationHelper - LogicalName can't be null or empty.");
        return false;
      }

      if (HostAddress == null || !HostAddress.Any())
      {
        NativeMethods.logFatalCSharp("CommunicationHelper - HostAddress can't be null or empty.");
        return false;
      }

      // Only zero is rejected; negative or out-of-range ports pass this check.
      if (PortNumber == 0)
      {
        NativeMethods.logFatalCSharp("CommunicationHelper - PortNumber can't be null or empty.");
        return false;
      }

      if (ExecuteAction == null)
      {
        NativeMethods.logFatalCSharp("CommunicationHelper - ExecuteAction can't be null.");
        return false;
      }

      #endregion

      NativeMethods.logInfoCSharp(
        string.Format(
          "CommunicationHelper - Initialize method parameters are OK for ServiceName: [{0}] NodeName: [{1}]",
          ServiceName, NodeName));

      var options = new ServiceCommunicatorOptions
                      {
                        HostAddress = HostAddress,
                        HttpPortNumber = PortNumber,
                        NodeName = NodeName,
                        LogicalName = LogicalName
                      };


      //Instantiate ServiceCommunicator
      if (ServiceCommunicator == null)
      {
        ServiceCommunicator = new ServiceCommunicator(ServiceName, options);
      }

      NativeMethods.logInfoCSharp(
        string.Format("CommunicationHelper - Attempting to connect to MessageHub for ServiceName: [{0}] NodeName: [{1}]",
                      ServiceName, NodeName));

      //Instantiate MessageHubClient
      if (MessageHubClient == null)
      {
        MessageHubClient = new MessageHubHttpClient(new MessageHubHttpClientOptions("http", HostAddress, PortNumber, "/zaldevio"));
      }

      // The subscription runs after both clients exist because the retry thread uses
      // MessageHubClient.
      SubscribeToMessages();


      NativeMethods.logInfoCSharp(
        string.Format(
          "CommunicationHelper - Communicator successfully initialized for ServiceName: [{0}] NodeName: [{1}]",
          ServiceName, NodeName));

      return true;
    }

    private void SubscribeToMessages()
    {
      AttemptToSubscribe();

      //Adding Events to handle disconnection and other errors
      MessageHubClient.Disconnected += (sender, args) =>
      {
        var staExceptionMessage = args.Exception == null ? "No Exception" : args.Exception.Message;

        NativeMethods.logWarningCSharp(string.Format(
          "CommunicationHelper - Disconnected from Topic: [{0}] SubTopic: [{1}] NodeName: [{2}]. Exception: [{3}] Message: [{4}] Action: [{5}]",
          Topic, SubTopic, NodeName,
          args.Exception, staExceptionMessage, args.Action));

        // Each disconnect starts a fresh retry thread with a full MaxAttempts budget, independent
        // of any thread still running.
        AttemptToSubscribe();
      };

      // Errors are only logged; unlike Disconnected, no resubscription is attempted here.
      MessageHubClient.ErrorOccurred += (sender, args) =>
      {
        var staExceptionMessage = args.Exception == null ? "No Exception" : args.Exception.Message;

        NativeMethods.logWarningCSharp(string.Format(
          "CommunicationHelper - Error on subscription Topic: [{0}] SubTopic: [{1}] NodeName: [{2}].  Exception: [{3}] Message: [{4}] Action: [{5}]",
          Topic, SubTopic, NodeName,
          args.Exception, staExceptionMessage, args.Action));
      };
    }

    /// <summary>
    /// Since the HTTP Message Hub is start by the driver and the driver starts ZaldeVio, then when the CommuniationHelper
    /// needs to subscriber to a new SubTopic/Topic it may fail because it's still starting the ZaldeVio and NodeManager.
    /// This method will try to subscribe at least certain amount of times
    /// </summary>
    private void AttemptToSubscribe()
    {
      // Runs on its own thread so Initialize returns true before any subscription succeeds; a
      // caller cannot tell from the return value whether the hub was reached.
      new Thread(() =>
      {
        // With the defaults of 500 attempts and 5 seconds between them, retrying can go on for
        // roughly 41 minutes before giving up.
        for (int i = 1; i <= MaxAttempts; i++)
        {
          try
          {
            object filters;
            // An empty SubTopic drops the SubTopic filter entirely, so the subscription matches
            // every message for this NodeName on the Topic.
            if (SubTopic == null || !SubTopic.Any())
            {
              filters = new { NodeName = NodeName };
            }
            else
            {
              filters = new { NodeName = NodeName, SubTopic = SubTopic };
            }

            //Subscribing to the given topic.
            MessageHubClient.Subscribe(new SubscriptionData
                                         {
                                           Topic = Topic,
                                           Filters = filters
                                         }, ExecuteAction);

            NativeMethods.logInfoCSharp(
              string.Format("CommunicationHelper - Successfully subscribed to Topic: [{0}] SubTopic: [{1}] NodeName: [{2}]",
                            Topic, SubTopic, NodeName));

            // Leaves the loop on the first successful Subscribe; later failures are handled only
            // through the Disconnected event.
            break;
          }
          catch (Exception ex)
          {
            // On the last attempt both this warning and the one in finally are logged, plus the
            // "Trying again" line below.
            if (i == MaxAttempts)
            {
              NativeMethods.logWarningCSharp(string.Format("CommunicationHelper - Error trying to subscribe to Topic: [{0}] SubTopic: [{1}] NodeName: [{2}]. Please check if zaldevio is running. Exception: [{3}] Message: [{4}]", Topic, SubTopic, NodeName,ex, ex.Message));
            }
            NativeMethods.logWarningCSharp(string.Format("CommunicationHelper - Unable to subscribe to Topic: [{0}] SubTopic: [{1}] NodeName: [{2}]. Exception: [{3}] Message: [{4}] Trying again...", Topic, SubTopic, NodeName,ex, ex.Message));

            // Sleeps even after the final failed attempt, so the thread ends one interval later.
            Thread.Sleep(TimeSpan.FromSeconds(IntervalBetweenAttemptsInSeconds));
          }
          finally
          {
            if (i == MaxAttempts)
            {
              NativeMethods.logWarningCSharp(string.Format("CommunicationHelper - Error trying to subscribe to Topic: [{0}] SubTopic: [{1}] NodeName: [{2}]. Max attempts reached!", Topic, SubTopic, NodeName));
            }
          }
        }
      }) { IsBackground = true }.Start();
    }

    /// <summary>
    /// Send commands via service communicator.
    /// </summary>
    /// <param name="commandName">Name of the command.</param>
    /// <param name="parameters">The command parameters.</param>
    public object SendCommand(string commandName, dynamic parameters = null)
    {
      object ret = null;
      try
      {
        // Any exception is swallowed and null returned, so callers cannot tell a failed call from
        // a command that returned null.
        ret = ServiceCommunicator.Call(commandName, parameters);
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.Message);
        NativeMethods.logDebugCSharp(string.Format("CommunicationHelper - Error sending command [{0}] with parameters [{1}]. Exception: [{2}] Message: [{3}]",
                                     commandName, parameters, ex, ex.Message));
      }

      return ret;
    }
    #endregion

    #region Private Methods
    public T ToObject<T>(object obj)
    {
      if (obj == null)
        return default(T);

      // The reply is deserialized from its ToString() text, so obj must render as JSON for this to
      // produce a value.
      string message = obj.ToString();

      if (message == null || !message.Any())
        return default(T);


      try
      {
        return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(message);
      }
      catch (Exception)
      {
        // Malformed JSON yields default(T), which for value types is indistinguishable from a real
        // zero or false.
        return default(T);
      }
    }

    /// <summary>
    /// Disposing of the CommunicaitonHelper
    /// </summary>
    public void Dispose()
    {

    }


    #endregion
  }
}
