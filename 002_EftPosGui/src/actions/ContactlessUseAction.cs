/*
 * Command asking whether the card is read contactless. fill puts a two-button choice on the first
 * parameter: translated contactless is valued 1 and non-contactless 0. _run parses the value read
 * under parameter id 0 into selectedContactlessID. The buttons are built once per process, because
 * the guard flag is static and shared by every instance.
 */
using System;
using System.Collections.Generic;
using JaltaNex.Action;
using JaltaNex;
using ActionLib.Paramaters;
using ActionLib;

namespace EftPosGui.actions
{
   class ContactlessUseAction : NonDisplayableCommand
   {
       public int selectedContactlessID
       {
           get;
           set;
       }

       const int ID_CONTACTLESS = 0;

       public override int _run(List<ParameterInfo> actionParams)
       {
           string strParam = ActionBase.GetValueByID(ID_CONTACTLESS, actionParams);
           // The button values set in fill are 1 and 0; Int32.Parse throws on empty or non-numeric
           // text.
           selectedContactlessID = Int32.Parse(strParam);
           return 0;
       }

       /// <summary>
       /// Static, so after any instance fills the list, later fills on new instances skip
       /// rebuilding; nothing in this class clears it.
       /// </summary>
       static bool selectionFilled = false;
       

       public List<ParamaterBase> _parameters
       {
           get;
           set;
       }

       public override void fill(List<ParamaterBase> parameters)
       {
           this._parameters = new List<ParamaterBase>();
           
           this._parameters = parameters;
           
           if (selectionFilled)
               return;
           
           IParamSelectionButtonList list = this._parameters[0] as IParamSelectionButtonList;
           List<IParamSelectionButtonList.Selection> items = new List<IParamSelectionButtonList.Selection>();
           
           IParamSelectionButtonList.Selection item = new IParamSelectionButtonList.Selection();
           item.title = StringGenerator.translateString("#Contactless");
           item.value = 1;
           items.Add(item);
           
           item = new IParamSelectionButtonList.Selection();
           item.title = StringGenerator.translateString("#NonContactless");
           item.value = 0;
           items.Add(item);

           list.setItemSource(items);
           
           selectionFilled = true;
       }

   }
}
