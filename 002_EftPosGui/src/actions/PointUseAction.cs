/*
 * Command for entering how many points to spend. Min, Max and Balance are held in hundredths, set
 * from outside before fill and zero by default. fill seeds the money textbox with Max formatted
 * like "12,50", passes the limits to the control and builds the three limit messages. _run reads
 * the entered text back into UsedPoints. getMoneyFormat does the hundredths-to-text conversion for
 * fill.
 */
using System;
using System.Collections.Generic;
using JaltaNex.Action;
using JaltaNex;
using ActionLib.Paramaters;
using ActionLib;

namespace EftPosGui.actions
{
   class PointUseAction : NonDisplayableCommand
   {
      public long Min { get; set; }
      public long Max { get; set; }
      public long UsedPoints { get; set; }
      public long Balance { get; set; }

      public string minMsg { get; set; }
      public string maxMsg { get; set; }
      public string amountMsg { get; set; }

      public PointUseAction()
      {
         // With all four at zero, a fill before the limits are set shows "0,00" in the box and in
         // every message.
         Max = Min = UsedPoints = Balance = 0;
      }

      public override int _run(List<ParameterInfo> actionParams)
      {
         // The decimal comma is dropped so the value is read in hundredths; Int64.Parse still
         // throws on empty or other non-digit text.
         UsedPoints = Int64.Parse(ActionBase.GetValueByID(0, actionParams).Replace(",", ""));
         return 0;
      }

      public override void fill(List<ParamaterBase> paramaters)
      {
         IParamMoneyTextBoxWithKeyboard pointTxt = (paramaters[0] as IParamMoneyTextBoxWithKeyboard);
         // Prefills the entry with the maximum; a Max of 1250 shows as "12,50".
         pointTxt.setText(getMoneyFormat(Max.ToString()) ?? "");

         pointTxt.setTitle(StringGenerator.translateString("#Point"),
                           StringGenerator.translateString("#Pointstobeused"));
         pointTxt.setControlValues(Min, Max, Balance, "0,00");

         this.minMsg = (StringGenerator.translateString("#MinPointToUse") + " " + getMoneyFormat(Min.ToString()));
         this.maxMsg = (StringGenerator.translateString("#MaxPointToUse") + " " + getMoneyFormat(Max.ToString()));
         this.amountMsg = (StringGenerator.translateString("#PointsToUse") + " " +
                                 StringGenerator.translateString("#NotBeMoreThanReceiptAmount") + " " +
                                 StringGenerator.translateString("#ReceiptAMount") + ": " + getMoneyFormat(Balance.ToString()));

         pointTxt.setMsg(minMsg, maxMsg, amountMsg);
      }

      /// <summary>
      /// Formats balance as hundredths, then right-aligns "Line2: amount" to Line1's width and puts
      /// it above Line1; 5 becomes "0,05" and 12345 becomes "123,45".
      /// </summary>
      private String editMsg(String Line1, String Line2, long balance)
      {
         string sBalance = Convert.ToString(balance);

         if (sBalance.Length >= 3)
            sBalance = sBalance.Substring(0, sBalance.Length - 2) + "," + sBalance.Substring(sBalance.Length - 2);
         else
            sBalance = sBalance.Substring(0, 0).PadLeft(1, '0') + "," + sBalance.Substring(0).PadLeft(2, '0');

         Line2 = Line2 + ": " + sBalance;
         return Line2.PadLeft(Line1.Length, ' ') + "\n" + Line1;
      }

      /// <summary>
      /// Strips commas and leading zeros, then puts a comma before the last two digits; "0050"
      /// becomes "50" and then "0,50". Text left empty or with a non-digit such as a minus sign
      /// returns "0,00".
      /// </summary>
      private string getMoneyFormat(string value)
      {
         string formattedValue = "0,00";

         string tmpValue = value.Replace(",", "").TrimStart(new char[] { '0' });


         if (tmpValue.Length > 0 && IsAllDigit(tmpValue))
         {
            if (tmpValue.Length >= 3)
               formattedValue = tmpValue.Substring(0, tmpValue.Length - 2) + "," + tmpValue.Substring(tmpValue.Length - 2);
            else
               formattedValue = tmpValue.Substring(0, 0).PadLeft(1, '0') + "," + tmpValue.Substring(0).PadLeft(2, '0');
         }


         return formattedValue;
      }

      /// <summary>
      /// An empty string passes, so getMoneyFormat checks the length first; Char.IsDigit also
      /// accepts non-ASCII decimal digits.
      /// </summary>
      private bool IsAllDigit(string controlText)
      {
         string text = controlText;
         for (int i = 0; i < text.Length; i++)
         {
            if (!Char.IsDigit(text[i]))
            {
               return false;
            }
         }

         return true;
      }
   }
}
