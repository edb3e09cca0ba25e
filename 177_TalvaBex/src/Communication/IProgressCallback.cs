/*
 * A parameterless progress signal, which ICallBackHandler extends with a message-taking notify
 * overload.
 */
namespace TalvaBex.Communication
{
    public interface IProgressCallback
    {
        void notify();
    }
}
