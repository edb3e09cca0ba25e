/*
 * Command for the amount: fill gives the amount box its title and zero limits and calls hideRow on
 * it, and _run reads the entry back in hundredths by removing commas and dots.
 */
using System;
using System.Collections.Generic;
using ActionLib.Paramaters;
using ActionLib;
using JaltaNex.Action;
using JaltaNex;

namespace EftPosGui.actions
{
   class Void4 : NonDisplayableCommand
   {
      const int ID_AMOUNT = 0;

      public long amount;

      public override int _run(List<ParameterInfo> actionParams)
      {
         String strAmount = ActionBase.GetValueByID(ID_AMOUNT, actionParams);
         // "12,50" gives 1250; unlike the batch and stan steps, an empty entry is not mapped to 0,
         // and Convert.ToInt64 throws on it.
         this.amount = Convert.ToInt64(strAmount.Replace(",", "").Replace(".", ""));

         return 0;
      }

      public List<ParamaterBase> parameters { get; set; }

      public bool ComboFilled { get; set; }
      public override void fill(List<ParamaterBase> paramaters)
      {
         parameters = paramaters;

         foreach (ParamaterBase item in parameters)
         {
            if (item.ID == ID_AMOUNT)
            {
               (item as IParamMoneyTextBoxWithKeyboard).setTitle(
                           "",
                           StringGenerator.translateString("#amount"));
               (item as IParamMoneyTextBoxWithKeyboard).setControlValues(0, 0, 0, "0,00");
               (item as IParamMoneyTextBoxWithKeyboard).hideRow();
            }


         }
      }
   }
}
