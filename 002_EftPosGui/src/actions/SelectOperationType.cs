/*
 * Command for choosing an operation type. fill shows the first OperationTypesCount entries of
 * availableOperationTypes as buttons, each titled with its translated text and valued with its id.
 * _run stores the chosen id in selectedOperationID. The buttons are built once per process through
 * a static flag.
 */
using System;
using System.Collections.Generic;
using JaltaNex.Action;
using JaltaNex;
using ActionLib.Paramaters;
using ActionLib;

namespace EftPosGui.actions
{
   class SelectOperationType : NonDisplayableCommand
   {
      public OperationType[] availableOperationTypes;
      public int OperationTypesCount;

      public int selectedOperationID
      {
          get;
          set;
      }

      const int ID_OPERATION_TYPE = 0;

      public override int _run(List<ParameterInfo> actionParams)
      {
         String strParam = ActionBase.GetValueByID(ID_OPERATION_TYPE, actionParams);
          
          this.selectedOperationID = Convert.ToInt32(strParam);
          return 0;
      }

      static bool selectionFilled = false;

      public override void fill(List<ParamaterBase> paramaters)
      {
         if (availableOperationTypes == null)
            return;
         if (selectionFilled)
             return;

         IParamSelectionButtonList list = (paramaters[0] as IParamSelectionButtonList);
         List<IParamSelectionButtonList.Selection> items = new List<IParamSelectionButtonList.Selection>();
         // Loops on OperationTypesCount, not the array length: a count above the array size throws
         // IndexOutOfRangeException, and a smaller one leaves the trailing entries out.
         for (int i = 0; i < OperationTypesCount; i++)
         {
             IParamSelectionButtonList.Selection item = new IParamSelectionButtonList.Selection();
             item.title = StringGenerator.translateString(availableOperationTypes[i].text);
             item.value = availableOperationTypes[i].id;

             items.Add(item);
         }
         list.setItemSource(items);
         
         selectionFilled = true;
      }

   }
}
