/*
 * Builds the onclick action for a button whose action name is MoreAction. The class is exported so
 * that the converter can look it up by name.
 */
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.ScreenDb.Model;

namespace ZaldeVio.Drivers.Pos.Ui.Screen.FloatScreen.ActionFactory
{
    [Export(typeof(IActionFactory))]
    public class MoreActionFactory : IActionFactory
    {
        #region Implementation of IActionFactory

        public string ActionName
        {
            get { return "MoreAction"; }
        }

        public Action CreateNew(FloatScreenDynamicButton button)
        {
            // The only parameter is the button's dynamic category, written as a number string.
            return new Action { Name = ActionName, Type = "onclick",
                Parameters = new[] { 
                    new Parameter { Name = "ButtonCategory", Value=button.DynamicCategory.ToString() }
                }.ToList()
            };
        }
        #endregion
    }
}
