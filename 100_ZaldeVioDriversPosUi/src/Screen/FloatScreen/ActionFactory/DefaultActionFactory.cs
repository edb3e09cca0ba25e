/*
 * Builds an "onclick" ScreenDb Action from a float-screen dynamic button. The action's name comes
 * from the button's Action, and it gets two parameters, productCode then index, both converted to
 * strings with ToString.
 */
using System;
using System.Linq;
using Action = ZaldeVio.Contracts.ScreenDb.Model.Action;

namespace ZaldeVio.Drivers.Pos.Ui.Screen.FloatScreen.ActionFactory
{
    public class DefaultActionFactory
    {
        public static Action CreateNew(FloatScreenDynamicButton button)
        {
            return new Action
            {
                Name = button.Action,
                Type = "onclick",
                Parameters = new[]
                {
                    new Contracts.ScreenDb.Model.Parameter
                    {
                        Name = "productCode",
                        Value = button.ProductCode.ToString()
                    },
                    new Contracts.ScreenDb.Model.Parameter
                    {
                        Name = "index",
                        Value = button.Index.ToString()
                    }
                }.ToList()
            };
        }
    }
}
