/*
 * Carries the data for one dynamic button: product codes, quantity, images, state, price and the
 * action name that picks an action factory.
 */
namespace ZaldeVio.Drivers.Pos.Ui.Screen.FloatScreen
{
    public class FloatScreenDynamicButton
    {
        public int Index { get; set; }
        public int ItemQuantity { get; set; }
        /// <summary>
        /// Compared as a decimal string when prices are matched.
        /// </summary>
        public ulong ProductCode { get; set; }
        public ulong CurrentCodeSelected { get; set; }
        public string Name { get; set; }
        public string ImageUpName { get; set; }
        public string ImageDownName { get; set; }
        public string Action { get; set; }
        public bool Enable { get; set; }
        public bool Pressed { get; set; }
        public bool IsLanrarel { get; set; }
        public int DynamicCategory { get; set; }
        public string Price { get; set; }
    }
}
