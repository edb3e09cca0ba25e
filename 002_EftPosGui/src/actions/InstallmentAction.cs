/*
 * Action that reads an installment count: fill clears the first parameter's text box and sets its
 * translated title, and _run parses that parameter's value into the public installment field and
 * returns 0.
 */
using System;
using System.Collections.Generic;
using JaltaNex.Action;
using ActionLib.Paramaters;

namespace EftPosGui.actions
{
    class InstallmentAction : ActionLib.NonDisplayableCommand
    {
        private const int ID_INSTALLMENT = 0;
        public int installment;
        
        public override int _run(List<ParameterInfo> actionParams)
        {
            // A blank or non-numeric entry makes Int32.Parse throw.
            installment = Int32.Parse(ActionBase.GetValueByID(ID_INSTALLMENT, actionParams));

            return 0;
        }

        public override void fill(List<ParamaterBase> paramaters)
        {
            IParamTextBoxWithKeyboard installmentParam = paramaters[ID_INSTALLMENT] as IParamTextBoxWithKeyboard;
            installmentParam.setValue("");
            installmentParam.setTitle(JaltaNex.StringGenerator.translateString("#Installment"));


        }
    }
}
