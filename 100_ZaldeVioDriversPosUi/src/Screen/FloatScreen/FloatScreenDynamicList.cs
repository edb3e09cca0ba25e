/*
 * Holds one category's dynamic buttons and maps them onto that category's screen slots, one page
 * at a time, starting from an offset. The offset used by the last render is kept in ButtonOffset
 * for paging. Prices are matched into the buttons by product code.
 */
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.Pos.Common.Models;
using ZaldeVio.Contracts.Pos.Models.Screens;

namespace ZaldeVio.Drivers.Pos.Ui.Screen.FloatScreen
{
    public class FloatScreenDynamicList
    {
        public int ButtonCategory { get; set; }
        public int ButtonOffset { get; set; }
        public List<FloatScreenDynamicButton> DynamicButtonsList { get; set; }
        public FloatScreenDynamicButton LastDynamicButton { get; set; }

        public FloatScreenDynamicList()
        {
            DynamicButtonsList = new List<FloatScreenDynamicButton>();
            LastDynamicButton = new FloatScreenDynamicButton();
        }

        public IEnumerable<ScreenButtonProperties> GetButtonPropertiesByOffset(IFloatScreenDynamicButtonConverter converter, 
            int offset, List<int> buttonsNumber)
        {
            if (buttonsNumber == null || !buttonsNumber.Any())
                return new List<ScreenButtonProperties>();

            // An offset past the end of the list wraps back to the first button.
            ButtonOffset = offset >= DynamicButtonsList.Count ? 0 : offset;
            var currentOffset = ButtonOffset;

            var result = new List<ScreenButtonProperties>();
            var lastButtonNumber = buttonsNumber.Last();

            foreach (var button in buttonsNumber)
            {
                // When the buttons outnumber the slots, the slot whose number equals the last slot
                // number gets LastDynamicButton. For example, with slots 10, 11 and 12, five
                // buttons and offset 2: slot 10 shows button 2, slot 11 shows button 3, and slot
                // 12 shows LastDynamicButton.
                if (DynamicButtonsList.Count > buttonsNumber.Count && button.Equals(lastButtonNumber))
                {
                    result.Add(converter.ToScreenButtonProperties(button, LastDynamicButton));
                }
                else if (DynamicButtonsList.Count > currentOffset)
                {
                    result.Add(converter.ToScreenButtonProperties(button, DynamicButtonsList[currentOffset]));
                    currentOffset++;
                }
                else
                {
                    // Any slots left after the buttons run out are filled with hidden
                    // placeholders.
                    result.Add(new ScreenButtonProperties(button, "") {Visible = false});
                }
            }
            return result;
        }

        public IEnumerable<string> GetProductCodeList()
        {
            return DynamicButtonsList.Select(e => e.ProductCode.ToString());
        }

        public void SetPrices(List<ShowPriceInfo> showPriceProperties)
        {
            FloatScreenDynamicButton button;
            foreach (var price in showPriceProperties)
            {
                // Only the first button with that code gets the price, and prices with no matching
                // button are ignored.
                button = DynamicButtonsList.FirstOrDefault(e => e.ProductCode.ToString() == price.ProductCode);

                if ( button != null )
                    button.Price = price.PriceProperty;
            }
        }
    }
}
