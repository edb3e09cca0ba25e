using System;
using System.Collections.Generic;
using JaltaNex.Action;
using JaltaNex;
using ActionLib.Paramaters;
using ActionLib;

namespace EftPosGui.actions
{
   /// <summary>
   /// _run reads the points from the second parameter, ID 1; the first parameter, ID 0, is the
   /// text.
   /// </summary>
   class PointUseActionYN : NonDisplayableCommand
   {
      static bool selectionFilled = false;
      static bool txtFilled = false;

      public long UsablePoint { get; set; }
      public long UsedPoints { get; set; }

      private const int ID_USABLE_POINT_TEXT = 0;
      private const int ID_USABLE_POINT = 1;

      public override int _run(List<ParameterInfo> actionParams)
      {
         // Int32.Parse throws on empty or non-numeric input.
         UsedPoints = Int32.Parse(ActionBase.GetValueByID(ID_USABLE_POINT, actionParams));
         return 0;
      }
   }
}
