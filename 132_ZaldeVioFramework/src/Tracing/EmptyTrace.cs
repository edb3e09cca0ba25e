/*
 * ITrace that discards everything written to it. IsEnabled can be set, but Write ignores its
 * content whatever its value.
 */
namespace ZaldeVio.Framework.Tracing
{
    [System.Serializable]
    public class EmptyTrace : ITrace
    {
        public static readonly EmptyTrace Instance = new EmptyTrace();

        public bool IsEnabled { get; set; }

        public void Write(
            string content,
            string sourceFilePath = "",
            int sourceLineNumber = 0
        )
        {
        }
    }
}
