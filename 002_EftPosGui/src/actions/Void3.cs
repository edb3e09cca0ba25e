/*
 * Command asking for the stan number: fill clears the entry with ID 0 on each call, and _run turns
 * the entered text into stanNo after dropping commas and dots.
 */
using System;
using System.Collections.Generic;
using ActionLib.Paramaters;
using ActionLib;
using JaltaNex.Action;
using JaltaNex;

namespace EftPosGui.actions
{
   class Void3 : NonDisplayableCommand
   {
      const int ID_STANNO = 0;

      public int stanNo;

      public override int _run(List<ParameterInfo> actionParams)
      {
         String strAmount = ActionBase.GetValueByID(ID_STANNO, actionParams);

         // A blank entry becomes 0 through controlValue; "00,12" becomes "0012" and then 12.
         this.stanNo = Convert.ToInt32(this.controlValue(strAmount.Replace(",", "").Replace(".", "")));

         return 0;
      }

      private string controlValue(string value)
      {
         if (string.IsNullOrEmpty(value))
            return "0";
         return value;
      }

      public List<ParamaterBase> parameters { get; set; }

      public bool ComboFilled { get; set; }
      public override void fill(List<ParamaterBase> paramaters)
      {
         parameters = paramaters;

         foreach (ParamaterBase item in parameters)
         {
            if (item.ID == ID_STANNO)
            {
               (item as IParamTextBoxWithKeyboard).setValue("");
            }
         }
         
      }
   }
}
