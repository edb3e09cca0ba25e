/*
 * A logger that does nothing: both write methods ignore every argument. The shared Instance can be
 * passed wherever an ILogger is required but no output is wanted.
 */
namespace ZaldeVio.Framework.Logging
{
    [System.Serializable]
    public class EmptyLogger : ILogger
    {
        public static readonly EmptyLogger Instance = new EmptyLogger();

        public void Write(
            int logId,
            object[] args = null,
            string sourceFilePath = "",
            int sourceLineNumber = 0
        )
        {
        }

        public void WriteDebug(
            object message,
            System.Exception ex = null,
            string sourceFilePath = "",
            int sourceLineNumber = 0
        )
        {
        }
    }
}
