/*
 * Wraps an IServiceCommunicator for the "Pos" service. Initialize stores the options, pings the
 * service with retries, starts one background consumer that drains a blocking queue, and then
 * queues an "Initialize" command. EnqueueCommand returns a task that the consumer completes later,
 * in the order commands were added, while SendExpressCommand calls the service at once on the
 * caller's thread. Each JSON response is deserialized into T. A failure is logged and the task
 * still completes, with default(T), instead of faulting.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using ZaldeVio.Sdk.Communicator;
using Newtonsoft.Json;
using ZaldeVio.Drivers.Pos.Ui.Extensions;

namespace ZaldeVio.Drivers.Pos.Ui.Communicator
{
    public class PosServiceCommunicator : IPosServiceCommunicator
    {
        // Number of attempts to try communicating with the out-service
        private const int MaxAttempts = 100;

        // Interval between attempts in seconds
        private const int IntervalBetweenAttemptsInSeconds = 5;

        private const string ServiceName = "Pos";

        /// <summary>
        /// If this is already assigned before Initialize runs, that instance is kept and no new
        /// ServiceCommunicator is built.
        /// </summary>
        internal IServiceCommunicator ServiceCommunicator;

        /// <summary>
        /// Passed to the consumer task when it starts; the consuming loop itself never checks it.
        /// </summary>
        private readonly CancellationTokenSource _cancellationToken = new CancellationTokenSource();
        /// <summary>
        /// Pending sends, each a closure over one command. A single consumer drains them, so queued
        /// commands run one at a time in the order they were added.
        /// </summary>
        private readonly BlockingCollection<Action> _commandsQueue = new BlockingCollection<Action>();
        /// <summary>
        /// With TypeNameHandling.None, any type metadata in the JSON is ignored and the result is
        /// always built as the requested T.
        /// </summary>
        private readonly JsonSerializerSettings _settings = new JsonSerializerSettings()
        {
            TypeNameHandling = TypeNameHandling.None
        };

        internal ILog Logger = new Np6Logger();

        private string _nodeName;

        public void Initialize(string nodeName, string logicalName, string hostAddress, int portNumber, string httpPrefix)
        {
            Logger.WriteDebug("Initializing NpGuiSharp .net module...");

            // The object initializer then replaces the host, port, prefix, node name and logical
            // name with the arguments.
            var options = new ServiceCommunicatorOptions("http", "127.0.0.1", 8123, "zaldevio")
            {
                HostAddress = hostAddress,
                HttpPortNumber = portNumber,
                HttpPrefix = httpPrefix,
                NodeName = nodeName,
                LogicalName = logicalName
            };
            _nodeName = nodeName;
            ServiceCommunicator = ServiceCommunicator ?? new ServiceCommunicator(ServiceName, options);
            // Blocks until a ping succeeds. If every attempt fails, the exception propagates and
            // the consumer below is never started.
            ConnectToPosService();
            Task.Factory.StartNew(CommandsQueueConsumer, _cancellationToken.Token, TaskCreationOptions.AttachedToParent, TaskScheduler.Default);
            // Queued after the consumer starts, so it runs before any command queued later.
            SendInitializeCommand();

            Logger.WriteInfo("NpGuiSharp .net module successfully initialized!");

        }

        /// <summary>
        /// The returned task completes only when the consumer reaches this command. parameters is
        /// captured by reference, so changes made before then are seen.
        /// </summary>
        public Task<T> EnqueueCommand<T>(string commandName, object parameters = null)
        {
            var taskCompletionSource = new TaskCompletionSource<T>();
            Action commandFunctor = () => SendCommand(commandName, taskCompletionSource, parameters);
            _commandsQueue.Add(commandFunctor);
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Skips the queue, so it can run alongside a queued command on the consumer thread. The
        /// returned task is already complete when it returns.
        /// </summary>
        public Task<T> SendExpressCommand<T>(string commandName, object parameters = null)
        {
            var taskCompletionSource = new TaskCompletionSource<T>();
            SendCommand(commandName, taskCompletionSource, parameters);
            return taskCompletionSource.Task;
        }

        private void SendInitializeCommand()
        {
            EnqueueCommand<object>("Initialize");
        }

        private void ConnectToPosService()
        {
            // Worst case: 100 pings with 99 sleeps of 5 s, about 495 s, before the last error is
            // rethrown.
            for (int attempt = 1; attempt <= MaxAttempts; attempt++)
            {
                try
                {
                    ServiceCommunicator.Call("Ping");
                    break;
                }
                catch (Exception ex)
                {
                    if (attempt == MaxAttempts)
                    {
                        Logger.WriteError(ex.Message);
                        throw;
                    }

                    Logger.WriteWarning("Unable to communicate with Pos service. Trying again...");
                    Thread.Sleep(TimeSpan.FromSeconds(IntervalBetweenAttemptsInSeconds));
                }
            }
        }

        private void CommandsQueueConsumer()
        {
            // Blocks while the queue is empty and ends only if adding is marked complete.
            foreach (var func in _commandsQueue.GetConsumingEnumerable())
                func();
        }

        /// <summary>
        /// A null response and a failed call both complete the task with default(T), so callers
        /// cannot tell them apart.
        /// </summary>
        private void SendCommand<T>(string commandName, TaskCompletionSource<T> taskCompletionSource, object parameters)
        {
            var responseObj = default(T);
            try
            {
                Logger.WriteDebug(string.Format("Sending Command: {0} - NodeName: {1}", commandName, _nodeName));
                var response = ServiceCommunicator.Call(commandName, parameters);
                if (response != null)
                {
                    // The response's ToString() is treated as JSON text.
                    responseObj = JsonConvert.DeserializeObject<T>(response.ToString(), _settings);
                }
                Logger.WriteDebug(string.Format("Command: {0} response {1}", commandName, response != null ? response.ToString() : "null response"));

            }
            catch (Exception ex)
            {
                Logger.WriteWarning(string.Format("Error calling [{0}] service API: [{1}]", commandName, ex.Message));
            }

            taskCompletionSource.TrySetResult(responseObj);
        }
    }
}
