/*
 * Command for the reference number: fill clears the entry with ID 0 on each call, and _run keeps
 * the entered text as a string in refNo.
 */
using System.Collections.Generic;
using ActionLib.Paramaters;
using ActionLib;
using JaltaNex.Action;
using JaltaNex;

namespace EftPosGui.actions
{
   class Void6 : NonDisplayableCommand
   {
      const int ID_REFERENCE_NO = 0;

      public string refNo;

      public override int _run(List<ParameterInfo> actionParams)
      {
         string strParam = ActionBase.GetValueByID(ID_REFERENCE_NO, actionParams);
         // Blank or null input is stored as the string "0", not left empty.
         this.refNo = this.controlValue(strParam);
         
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
            if (item.ID == ID_REFERENCE_NO)
            {
               (item as IParamTextBoxWithKeyboard).setValue("");
            }
         }
         
      }
   }
}
