/*
 * Holds a button's number, product code and properties string.
 */
namespace ZaldeVio.Drivers.Pos.Ui.Screen
{
    public class ButtonProperties
    {
        public int ButtonNumber { get; set; }
        public string ProductCode { get; set; }
        public string Properties { get; set; }
    }
}
