/*
 * ORB message whose SubTopic field starts as "Refresh".
 */
namespace ZaldeVio.Contracts.ORB.Messages
{
    public class RefreshOrdersMessage : MessageOrbBase
    {
        public string SubTopic = "Refresh";
    }
}
