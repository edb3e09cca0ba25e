/*
 * Pub-sub message that names the order to bump by its key, together with the restaurant area it
 * belongs to.
 */
namespace ZaldeVio.Contracts.ORB.Messages
{
    public class BumpOrderMessage : MessageOrbBase
    {
        public BumpOrderMessage(string orderKey, string restaurantArea)
        {
            RestaurantArea = restaurantArea;
            OrderKey = orderKey;
        }

        public string OrderKey { get; private set; }
        public string RestaurantArea { get; private set; }
    }
}
