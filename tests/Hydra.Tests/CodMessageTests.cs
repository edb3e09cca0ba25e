using System.Globalization;
using System.Threading;
using System.Xml.Linq;
using BribeRix.Hydra.COD.Messages.v1000;
using Xunit;

namespace Hydra.Tests
{
    public class CodMessageTests
    {
        [Fact]
        public void Order_view_prices_are_read_alike_on_a_host_with_a_comma_culture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var order = new Order(XElement.Parse(
                    "<Order orderKey=\"100\" major=\"1\" minor=\"1\" status=\"2\" totalAmount=\"5.50\" totalTax=\"0.50\"><Item voided=\"false\" currentSelected=\"true\" qtyPromo=\"0\" index=\"0\">" +
                    "<Product qty=\"1\" code=\"11\" class=\"2\" family=\"0\" unitPrice=\"5.00\" totalPrice=\"5.25\" totalTax=\"0.50\" name=\"Burger\">" +
                    "<Grill modifier=\"1\" defQty=\"1\" qty=\"2\" code=\"12\" class=\"2\" family=\"0\" unitPrice=\"0.25\" totalPrice=\"0.25\" totalTax=\"0.02\" name=\"Cheese\"/></Product></Item></Order>"));

                Assert.Equal(new[] { 5.50m, 0.50m }, new[] { order.TotalAmount, order.TotalTax });
                IProduct product = order.Items[0].Product;
                Assert.Equal(new[] { 5.00m, 5.25m, 0.50m }, new[] { product.UnitPrice, product.TotalPrice, product.TotalTax });
                Assert.Equal(new[] { 0.25m, 0.25m, 0.02m }, new[] { product.Grills[0].UnitPrice, product.Grills[0].TotalPrice, product.Grills[0].TotalTax });
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
