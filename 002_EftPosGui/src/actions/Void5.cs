/*
 * Command for the terminal number. fill clears the text box with ID 0 and enables the first
 * parameter only when posType is 0; otherwise it disables it and blanks its title. _run stores the
 * entered text unparsed in terminalNo.
 */
using System;
using System.Collections.Generic;
using ActionLib.Paramaters;
using ActionLib;
using JaltaNex.Action;
using JaltaNex;

namespace EftPosGui.actions
{
   class Void5 : NonDisplayableCommand
   {
      const int ID_TERMINAL_NO = 0;

      public string terminalNo;
      public int posType;

      public List<String> availableBanks { get; set; }

      public List<string> _availableBanks { get; set; }

      private Dictionary<string, int> dictionary = new Dictionary<string, int>();

      public override int _run(List<ParameterInfo> actionParams)
      {
         this.terminalNo = ActionBase.GetValueByID(ID_TERMINAL_NO, actionParams);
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
            if (item.ID == ID_TERMINAL_NO)
            {
               (item as IParamTxtBox).setText("");
               // posType is read here, so it must be set before fill; the toggle acts on
               // paramaters[0], which is the matched box only when the terminal-number box comes
               // first.
               if (this.posType != 0)
               {
                  paramaters[0].disable();
                  paramaters[0].Title = "";
               }
               else
                  paramaters[0].enable();

            }
         }
      }
   }
}
