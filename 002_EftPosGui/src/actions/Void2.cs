/*
 * Command asking for the batch number. fill clears the batch entry box on each call and logs a
 * trace line at each step. _run strips commas and dots from the entry, treats an empty result as 0
 * and converts it to batchNo.
 */
using System;
using System.Collections.Generic;
using ActionLib.Paramaters;
using ActionLib;
using JaltaNex.Action;
using JaltaNex;

namespace EftPosGui.actions
{
   class Void2 : NonDisplayableCommand
   {
      const int ID_BATCHNO = 0;

      public int batchNo;

      public override int _run(List<ParameterInfo> actionParams)
      {
         String strAmount = ActionBase.GetValueByID(ID_BATCHNO, actionParams);

         // Empty text becomes "0" through controlValue, so a blank entry gives batchNo 0; "1.234"
         // gives 1234.
         this.batchNo = Convert.ToInt32(this.controlValue(strAmount.Replace(",", "").Replace(".", "")));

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
         // Any exception while clearing, such as one raised by a parameter with ID 0 that is not a
         // text box, is logged with its stack trace and not passed on to the caller.
         try
         {
            EftLogWrapper.LoggerInstance.logMsg(Encore.Log.LOG_LEVEL.EL_TRACE, "void2 fill0");
            parameters = paramaters;
            EftLogWrapper.LoggerInstance.logMsg(Encore.Log.LOG_LEVEL.EL_TRACE, "void2 fill1");
            foreach (ParamaterBase item in parameters)
            {
               EftLogWrapper.LoggerInstance.logMsg(Encore.Log.LOG_LEVEL.EL_TRACE, "void2 fill2");
               if (item.ID == ID_BATCHNO)
               {
                  EftLogWrapper.LoggerInstance.logMsg(Encore.Log.LOG_LEVEL.EL_TRACE, "void2 fill3");
                  (item as IParamTextBoxWithKeyboard).setValue("");

               }
               EftLogWrapper.LoggerInstance.logMsg(Encore.Log.LOG_LEVEL.EL_TRACE, "void2 fill4");
            }
            EftLogWrapper.LoggerInstance.logMsg(Encore.Log.LOG_LEVEL.EL_TRACE, "void2 fill5");
         }
         catch (Exception ex)
         {
            EftLogWrapper.LoggerInstance.logMsg(Encore.Log.LOG_LEVEL.EL_TRACE, "void2 fill6");
            EftLogWrapper.LoggerInstance.logMsg(Encore.Log.LOG_LEVEL.EL_ERROR, "void2 fill exception" + ex.StackTrace);
         }
      }
   }
}
