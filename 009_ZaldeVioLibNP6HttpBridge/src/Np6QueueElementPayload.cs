/*
 * Plain data holder for a method name, its parameters, a context index and a queue type.
 */
namespace ZaldeVio.Lib.NP6HttpBridge
{
    public class Np6QueueElementPayload
    {
        public string Method { get; set; }

        public object[] Parameters { get; set; }

        public int ContextIndex { get; set; }

        public string QueueType { get; set; }
    }
}
