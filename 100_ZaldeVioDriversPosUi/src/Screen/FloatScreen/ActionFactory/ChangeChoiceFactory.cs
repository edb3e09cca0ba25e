/*
 * Builds the onclick action for a button whose action name is WF_ChangeChoice. The class is
 * exported so that the converter's factory list can find it by that name.
 */
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.ScreenDb.Model;

namespace ZaldeVio.Drivers.Pos.Ui.Screen.FloatScreen.ActionFactory
{
    [Export(typeof(IActionFactory))]
    public class ChangeChoiceFactory : IActionFactory
    {
        #region Implementation of IActionFactory

        public string ActionName
        {
            get { return "WF_ChangeChoice"; }
        }

        public Action CreateNew(FloatScreenDynamicButton button)
        {
            // Passes the quantity, the code currently selected and the button's own product code,
            // each as a decimal string.
            return new Action { Name = ActionName, Type = "onclick",
                Parameters = new[] { 
                    new Parameter { Name = "quantity", Value=button.ItemQuantity.ToString() },
                    new Parameter { Name = "originProdCode", Value=button.CurrentCodeSelected.ToString() },
                    new Parameter { Name = "destProdCode", Value=button.ProductCode.ToString() }
                }.ToList()
            };
        }
        #endregion
    }
}
