/*
 * Turns a dynamic button into the properties of a numbered screen button, adding at most one
 * action. MEF fills ActionFactories with every exported IActionFactory. The button's Action string
 * selects the factory whose ActionName matches it.
 */
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.Pos.Common.Models;
using ZaldeVio.Contracts.Pos.Models.Screens;
using ZaldeVio.Contracts.ScreenDb.Model;
using ZaldeVio.Drivers.Pos.Ui.Screen.FloatScreen.ActionFactory;

namespace ZaldeVio.Drivers.Pos.Ui.Screen.FloatScreen
{
    [Export(typeof(IFloatScreenDynamicButtonConverter))]
    public class FloatScreenDynamicButtonConverter : IFloatScreenDynamicButtonConverter
    {
        #region Implementation of IFloatScreenDynamicButtonConverter

        [ImportMany]
        public IActionFactory[] ActionFactories { get; set; }

        public ScreenButtonProperties ToScreenButtonProperties(int buttonNumber,
            FloatScreenDynamicButton floatScreenDynamicButton)
        {
            var result = new ScreenButtonProperties(buttonNumber, "")
            {
                Text = floatScreenDynamicButton.Name,
                Image = (floatScreenDynamicButton.ImageUpName == "") ? null : floatScreenDynamicButton.ImageUpName,                
                Visible = !(floatScreenDynamicButton.DynamicCategory == FloatScreenButtonDynamicCategory.DynamicButton && !floatScreenDynamicButton.Enable),
                Pressed = floatScreenDynamicButton.DynamicCategory == FloatScreenButtonDynamicCategory.DynamicEvmButton && !floatScreenDynamicButton.Enable,
                Price = floatScreenDynamicButton.Price,
                ProductCode = floatScreenDynamicButton.ProductCode.ToString(System.Globalization.CultureInfo.InvariantCulture)
            };

            var action = GetAction(floatScreenDynamicButton);
            // When no exported factory matches a non-empty action name, DefaultActionFactory
            // builds the action. An empty name leaves the button with no action.
            if (action == null && floatScreenDynamicButton.Action.Any())
            {
                action = DefaultActionFactory.CreateNew(floatScreenDynamicButton);
            }
            if (action != null)
            {
                result.Actions.Value.Add(action);
            }
            return result;
        }

        private Action GetAction(FloatScreenDynamicButton floatScreenDynamicButton)
        {
            // The first factory with an exactly equal name wins, so if two factories share a name,
            // the one MEF listed first is used.
            var actionFactory = ActionFactories.FirstOrDefault(e=>e.ActionName == floatScreenDynamicButton.Action);
            return actionFactory == null ? null : actionFactory.CreateNew(floatScreenDynamicButton);
        }
        #endregion
    }
}
