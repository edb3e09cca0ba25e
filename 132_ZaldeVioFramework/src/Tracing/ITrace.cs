/*
 * Writes trace text with the caller's file and line filled in by the compiler, and reports whether
 * tracing is enabled.
 */
namespace ZaldeVio.Framework.Tracing
{
    using System.Runtime.CompilerServices;

    public interface ITrace
    {
        bool IsEnabled { get; }

        void Write(string content,
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0);
    }
}
