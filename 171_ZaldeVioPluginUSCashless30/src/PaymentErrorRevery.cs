/*
 * Decides, after a payment error, whether the device still completed the sale. WasPaymentProcessed
 * polls the device's last transaction until it looks idle or the poll limit runs out.
 * CompareTransaction then accepts that transaction only if its invoice matches and its approved
 * amount is positive and no more than the requested amount. On a match, the caller's transaction
 * document is replaced.
 */
using System;
using System.Threading;
using System.Xml.Linq;
using ZaldeVio.Framework;

namespace ZaldeVio.Plugin.US.Cashless30
{
    public class PaymentErrorRevery
    {
        string InvoiceNumber = string.Empty;
        decimal RequestedAmount = 0.00M;
        /// <summary>
        /// Maximum number of polls. Each busy poll sleeps one second, so this is roughly the wait
        /// in seconds.
        /// </summary>
        int MaxWaitForIdle = 120;

        public PaymentErrorRevery(string invoiceNumber, string amountStr, int maxWaitforIdle)
        {
            InvoiceNumber = invoiceNumber;
            MaxWaitForIdle = maxWaitforIdle;
            // An unparsable amount leaves RequestedAmount at zero, so no approved amount
            // can match.
            decimal.TryParse(amountStr, out RequestedAmount);
            MyLogger.Write("[PaymentErrorRecovery]  InvoceNumber = " + InvoiceNumber + "  WaitForIdle = " + maxWaitforIdle.ToString());
        }

        public bool WasPaymentProcessed(USCOE_Cashless3 pedCom, ref XDocument lastTransaction)
        {
            MyLogger.Write("[WasPaymentProcessed] Top ");

            XDocument lastTrans = null;
            int busyLoop = 0;
            bool pedBusy = false;

            do
            {
                pedBusy = false;
                lastTrans = pedCom.LastTransaction();
                // A missing document or RESULT_CODE defaults to "60000", which the test below
                // treats as busy, so an unreadable reply keeps the loop polling.
                string resultCode = lastTrans?.Root?.Element("RESULT_CODE")?.Value ?? "60000";
                string strAmount = lastTrans?.Root?.Element("APPROVED_AMOUNT")?.Value ?? "0.00";
                decimal lastAmt = 0.00M;
                decimal.TryParse(strAmount, out lastAmt);
                MyLogger.Write("[WasPaymentProcessed] resultCode = " + resultCode);
                if (resultCode.StartsWith("600") || pedCom.IsBusy(lastTrans))
                {
                    Thread.Sleep(1000);
                    pedBusy = true;
                }
                busyLoop += 1;
                MyLogger.Write("[WasPaymentProcessed] pedBusy = " + pedBusy.ToString() + "  busyLoop = " + busyLoop.ToString());
            } while (busyLoop < MaxWaitForIdle & pedBusy == true);

            bool rc = CompareTransaction(lastTrans);
            if (rc == true)
            {
                MyLogger.Write("[WasPaymentProcessed] replacing transaction with: " + lastTrans.ToString());
                // Replaced only on a match; otherwise the caller's document is left unchanged.
                lastTransaction = lastTrans;
            }
            return rc;
        }

        private bool CompareTransaction(XDocument lastTrans)
        {
            MyLogger.Write("[CompleteTransaction] " + lastTrans?.ToString());
            bool rc = false;
            string lastInvoice = lastTrans?.Root?.Element("INVOICE")?.Value ?? "";
            string strAmount = lastTrans?.Root?.Element("APPROVED_AMOUNT")?.Value ?? "0.00";
            decimal lastAmt = 0.00M;
            decimal.TryParse(strAmount, out lastAmt);
            
            MyLogger.Write("[CompareTransaction] lastInvoice = " + lastInvoice);
            // Example: with 25.00 requested on the same invoice, approvals of 25.00 or 20.00
            // match, but 30.00 or 0.00 do not. A missing APPROVED_AMOUNT counts as 0.00.
            if ((lastInvoice == InvoiceNumber) && (lastAmt > 0.00M) && (lastAmt <= this.RequestedAmount))
                rc = true;

            MyLogger.Write("CompareTransaction] returns " + rc.ToString());
            return rc;
        }
    }
}
