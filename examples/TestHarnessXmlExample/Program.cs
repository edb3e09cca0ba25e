// Example for 192 TestHarness.XML: does the part of the absent harness program that compares an expected
// XML file with an actual one. Items are paired by their "code" attribute (a key), the order's creation
// time is excluded, and every result that is not Equal is printed with its XPath.
using System;
using System.Collections.Generic;
using TestHarness.XML;

class Program
{
    static void Main(string[] args)
    {
        var expected = Document.Load(args.Length > 0 ? args[0] : "examples/TestHarnessXmlExample/expected.xml");
        var actual = Document.Load(args.Length > 1 ? args[1] : "examples/TestHarnessXmlExample/actual.xml");
        var settings = new CompareSettings(
            new Dictionary<string, string> { { "/order/item", "@code" } },
            new List<string> { "/order/@created" });

        Console.WriteLine("{0}\n  against {1}", expected.FilePath, actual.FilePath);
        foreach (var result in Node.Compare(expected, actual, settings))
            Print(result);
    }

    static void Print(NodeCompareResult result)
    {
        if (result.Result != CompareResult.Equal)
        {
            var node = result.Node1 ?? result.Node2;
            Console.WriteLine("{0,-22} {1}{2}", result.Result, node.GetXPath(true), result.Node1 == null ? " (only in actual)" : result.Node2 == null ? " (only in expected)" : "");
        }
        foreach (var child in result.Children)
            Print(child);
    }
}
