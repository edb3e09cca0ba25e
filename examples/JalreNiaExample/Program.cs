// Example for 032 JalreNia: does the part of the POS (not in the tree) that pays through the WinEPTS pinpad agent.
// It creates the wrapper (which reads SYLEDOR_API_Config.xml from the current folder: agent 127.0.0.1:6001,
// node 1234), makes a payment of 12.50 and voids it, printing the receipt of each. The agent is a device
// program: stubs/WinEptsAgent stands in for it on the configured port.
using System;
using JalreNia;

class Program
{
    static void Main()
    {
        using (new WinEptsAgent.Agent(6001))
        {
            var wrapper = new WinEPTS_Wrapper();

            wrapper.Payment(1250, "7", "42");
            Print("payment 12.50, cashier 7, receipt 42", wrapper.getReceipt());

            wrapper.Void();
            Print("void", wrapper.getReceipt());
        }
    }

    static void Print(string what, Receipt receipt)
    {
        Console.WriteLine(what + ": " + (receipt == null ? "no receipt (" + POS.lastMsg + ")" :
            string.Format("message code {0:X2}, amount {1}, store {2}, terminal {3}, auth {4}, receipt \"{5}\"",
                receipt.msgCode, receipt.amount, receipt.storeCode, receipt.terminalCode, receipt.authorizationCode, receipt.receiptData)));
    }
}
