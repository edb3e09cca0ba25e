/*
 * Builds the onclick action for a button whose action name is WF_UpgradeSizeDefaultProduct. The
 * class is exported so that the converter finds it by name.
 */
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.ScreenDb.Model;

namespace ZaldeVio.Drivers.Pos.Ui.Screen.FloatScreen.ActionFactory
{
    [Export(typeof(IActionFactory))]
    public class UpgradeSizeDefaultProductFactory : IActionFactory
    {
        #region Implementation of IActionFactory

        public string ActionName
        {
            get { return "WF_UpgradeSizeDefaultProduct"; }
        }

        public Action CreateNew(FloatScreenDynamicButton button)
        {
            // Sends the button's Index as the size upgrade, with the mode fixed at 0 and
            // CheckValueMeal fixed at FALSE.
            return new Action { Name = ActionName, Type = "onclick",
                Parameters = new[] { 
                    new Parameter { Name = "SizeUpgrade", Value=button.Index.ToString() },
                    new Parameter { Name = "UpgradeMode", Value=0.ToString() },
                    new Parameter { Name = "CheckValueMeal", Value="FALSE" }
                }.ToList()
            };
        }
        #endregion
    }
}
