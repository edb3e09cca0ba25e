// Example for 004 BellaRen: does the part of the POS (not in the tree) that uses the payment terminal link.
// It checks that the terminal answers (ping and TCP port), then sends a purchase of 12.50 over TCP and reads
// the terminal's reply through getData(). The terminal is a device: stubs/EcrTerminal stands in for it on
// 127.0.0.1 (port 0 = a free port; the first argument sets one).
using System;
using System.Threading;
using BellaRen;

class Program
{
    static int Main(string[] args)
    {
        using (var terminal = new EcrTerminal.Terminal(args.Length > 0 ? int.Parse(args[0]) : 0))
        {
            string ip = "127.0.0.1", port = terminal.Port.ToString();
            var epos = new ePosConnect();
            bool[] status = epos.checkTerminalStatusTcp(ip, terminal.Port);
            Console.WriteLine("terminal {0}:{1}: ping {2}, port {3}", ip, port, status[0] ? "ok" : "failed", status[1] ? "open" : "closed");

            IePosConnect link = epos;
            Console.WriteLine("purchase 12.50 sent: {0}", link.sendDataTCP("12.50", "7", "01", ip, port));
            // The reply is read asynchronously into the link's buffer.
            for (int i = 0; i < 50 && epos.data.Length == 0; i++)
                Thread.Sleep(200);
            Console.WriteLine("reply: {0}", link.getData());
            Console.WriteLine("card {0}, amount {1}, RRN {2}, response {3}, terminal {4}",
                link.getCardNumber(), link.getAmount(), link.getRRN(), link.getResponseCode(), link.getTerminalID());
            return link.getResponseCode() == "000" ? 0 : 1;
        }
    }
}
