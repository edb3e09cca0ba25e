/*
 * Command collecting a refund's bank and amount. fill builds the bank combo box once per instance
 * from availableBanks. Each translated "#Bank<id>" name is mapped to its id, behind a leading
 * "#select" entry mapped to -1, and fill also sets up the amount box. _run looks the chosen name
 * up in that map and parses both values after dropping commas and dots, so "12,50" becomes 1250.
 */
using System;
using System.Collections.Generic;
using ActionLib.Paramaters;
using ActionLib;
using JaltaNex.Action;
using JaltaNex;

namespace EftPosGui.actions
{
   class Refund : NonDisplayableCommand
   {
      const int ID_BANKID = 0;
      const int ID_AMOUNT = 1;

      public long amount;
      public int bankId;
      public int batchNo;
      public int stanNo;

      public List<String> availableBanks { get; set; }

      public List<string> _availableBanks { get; set; }

      /// <summary>
      /// Keys are translated display names, so two ids whose names translate to the same text make
      /// Dictionary.Add throw ArgumentException.
      /// </summary>
      private Dictionary<string, int> dictionary = new Dictionary<string, int>();

      public override int _run(List<ParameterInfo> actionParams)
      {
         string strParam = ActionBase.GetValueByID(ID_BANKID, actionParams);
         string strBankID = this.getBankId(strParam);

         String strAmount = ActionBase.GetValueByID(ID_AMOUNT, actionParams);

         this.bankId = Convert.ToInt32(strBankID.Replace(",", "").Replace(".", ""));
         this.amount = Convert.ToInt64(strAmount.Replace(",", "").Replace(".", ""));

         return 0;
      }

      private string getBankId(string bankName)
      {
         int bankId = -1;

         // On a miss, TryGetValue writes the default 0 over the -1, so an unknown name gives "0";
         // the "#select" entry gives "-1".
         dictionary.TryGetValue(bankName, out bankId);
         return bankId.ToString();
      }

      public List<ParamaterBase> parameters { get; set; }

      public bool ComboFilled { get; set; }
      public override void fill(List<ParamaterBase> paramaters)
      {
         parameters = paramaters;

         foreach (ParamaterBase item in parameters)
         {
            if (item.ID == ID_BANKID && !this.ComboFilled)
            {
               _availableBanks = new List<string>();

               dictionary.Add(StringGenerator.translateString("#select"), -1);
               _availableBanks.Add(StringGenerator.translateString("#select"));

               foreach (string item_banks in availableBanks)
               {
                  dictionary.Add(StringGenerator.translateString("#Bank" + item_banks), Int32.Parse(item_banks));
                  _availableBanks.Add(StringGenerator.translateString("#Bank" + item_banks));

               }

               IParamComboBox selectBank = (item as IParamComboBox);
               selectBank.reset();
               selectBank.setItemSource(_availableBanks, true);
               selectBank.setSelectedIndex(0);
               this.ComboFilled = true;
            }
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
