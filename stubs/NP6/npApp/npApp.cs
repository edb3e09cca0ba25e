// Stand-in for npApp.exe, the NP6 POS host's application process: 152 finds it in NP6's bin folder
// (Np6BinPath), reads its file version (Np6MinimunVersion of the extensions) and starts it with a
// pos-db (server-centric services). No POS logic: it reads the pos-db it is given, names the
// services that start on load, and runs until it is killed or its standard input closes.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

[assembly: AssemblyTitle("npApp")]
[assembly: AssemblyFileVersion("26.0.0.0")]

internal static class NpApp
{
    private static int Main(string[] args)
    {
        if (args.Length == 0 || !File.Exists(args[0]))
        {
            Console.Error.WriteLine("npApp: pos-db not found: {0}", args.Length == 0 ? "(none)" : args[0]);
            return 2;
        }

        var services = XElement.Load(args[0]).Descendants("Service")
            .Where(s => (string) s.Attribute("startonload") == "true")
            .Select(s => (string) s.Attribute("type") + (string) s.Attribute("name"));
        Console.WriteLine("npApp: {0} running {1}", args[0], string.Join(" ", services));

        while (Console.In.ReadLine() != null)
        {
        }

        return 0;
    }
}
