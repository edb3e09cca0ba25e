/*
 * Command kinds the receiving loop switches on for each message.
 */
namespace Alridex.Utils
{
    public enum MessageType
    {
        UNKNOWN,
        INIT,
        ORDER,
        HOME,
        REFRESH,
        KEEPALIVE
    };
}
