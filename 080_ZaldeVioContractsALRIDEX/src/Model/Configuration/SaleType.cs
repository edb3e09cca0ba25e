/*
 * Image string for a sale type and the side it goes on, Left or Right; a new instance defaults to
 * Right.
 */
namespace ZaldeVio.Contracts.ALRIDEX.Model.Configuration
{
    public class SaleType
    {
        public SaleType()
        {
            Side = Sides.Right;
        }

        public Sides Side { get; set; }

        public string Image { get; set; }

        public enum Sides
        {
            Left,

            Right
        }
    }
}
