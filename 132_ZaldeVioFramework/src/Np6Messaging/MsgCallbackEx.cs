/*
 * Handler type that takes a message and its source name and returns an NpMessage.
 */
namespace ZaldeVio.Framework.Np6Messaging
{
    public delegate NpMessage MsgCallbackEx(NpMessage msgDesc, string source);
}
