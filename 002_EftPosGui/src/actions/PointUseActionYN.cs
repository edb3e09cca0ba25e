/*
 * Command asking whether to use the available points. fill shows UsablePoint in the first
 * parameter on each call and, once per process, a yes/no button list in the second. _run stores
 * the chosen value in UsedPoints.
 */
using System;
using System.Collections.Generic;
using JaltaNex.Action;
using JaltaNex;
using ActionLib.Paramaters;
using ActionLib;

namespace EftPosGui.actions
{
   class PointUseActionYN : NonDisplayableCommand
   {
      /// <summary>
      /// Both flags are static and shared by every instance; once selectionFilled is set, later
      /// fills only refresh the text.
      /// </summary>
      static bool selectionFilled = false;
      static bool txtFilled = false;

      public long UsablePoint { get; set; }
      public long UsedPoints { get; set; }

      private const int ID_USABLE_POINT_TEXT = 0;
      private const int ID_USABLE_POINT = 1;

      public override int _run(List<ParameterInfo> actionParams)
      {
         // Int32.Parse throws on empty or non-numeric text; the int result widens into the long
         // property.
         UsedPoints = Int32.Parse(ActionBase.GetValueByID(ID_USABLE_POINT, actionParams));
         return 0;
      }

      /// <summary>
      /// The text shows the usable points (two implied decimals, 1250 as "12,50") on every call;
      /// the yes/no choice (1 or 0, read back by _run) is built once.
      /// </summary>
      public override void fill(List<ParamaterBase> paramaters)
      {
         paramaters[ID_USABLE_POINT_TEXT].setValue(string.Format("{0}: {1},{2:00}",
            StringGenerator.translateString("#UsablePoint"), UsablePoint / 100, UsablePoint % 100));
         txtFilled = true;

         if (selectionFilled)
            return;
         IParamSelectionButtonList list = paramaters[ID_USABLE_POINT] as IParamSelectionButtonList;
         List<IParamSelectionButtonList.Selection> items = new List<IParamSelectionButtonList.Selection>();
         items.Add(new IParamSelectionButtonList.Selection { title = StringGenerator.translateString("#Yes"), value = 1 });
         items.Add(new IParamSelectionButtonList.Selection { title = StringGenerator.translateString("#No"), value = 0 });
         list.setItemSource(items);
         selectionFilled = true;
      }
   }
}
