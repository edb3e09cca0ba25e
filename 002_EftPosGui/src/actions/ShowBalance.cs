/*
 * Command that only displays text: fill writes the text field into the first parameter when one
 * exists, and _run reads nothing and returns 0.
 */
using System.Collections.Generic;
using JaltaNex.Action;
using JaltaNex;
using ActionLib.Paramaters;
using ActionLib;

namespace EftPosGui.actions
{
   class ShowBalance : NonDisplayableCommand
   {
      public string text;

      public override int _run(List<ParameterInfo> actionParams)
      {
          return 0;
      }

      /// <summary>
      /// Shows the text that showBalance set, as given.
      /// </summary>
      public override void fill(List<ParamaterBase> paramaters)
      {
         if (paramaters.Count > 0)
            paramaters[0].setValue(text);
      }
   }
}
