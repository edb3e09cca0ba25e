/*
 * Status kinds for splash text: information, success, warning, error.
 */
namespace ZaldeVio.Framework.Microkernel.Splash
{
    public enum TypeOfMessage
    {
        Information,
        Success,
        Warning,
        Error,
    }
}
