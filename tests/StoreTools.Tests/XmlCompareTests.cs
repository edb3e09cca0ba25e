using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using TestHarness.XML;
using Xunit;

namespace StoreTools.Tests
{
    public class XmlCompareTests
    {
        private static Document Load(string xml)
        {
            return Document.Load(new MemoryStream(Encoding.UTF8.GetBytes(xml)));
        }

        private static List<CompareResult> Flatten(IEnumerable<NodeCompareResult> results)
        {
            var all = new List<CompareResult>();
            foreach (var r in results)
            {
                all.Add(r.Result);
                all.AddRange(Flatten(r.Children));
            }
            return all;
        }

        private static List<CompareResult> Compare(string xml1, string xml2)
        {
            return Flatten(Node.Compare(Load(xml1), Load(xml2), new CompareSettings(null, null)));
        }

        [Fact]
        public void ComparesEqualDifferentAndReorderedDocuments()
        {
            const string doc = "<store><pos>A</pos><till>B</till></store>";

            var equal = Compare(doc, doc);
            Assert.All(equal, r => Assert.Equal(CompareResult.Equal, r));

            var different = Compare(doc, "<store><pos>A</pos><till>C</till></store>");
            Assert.Contains(CompareResult.Different, different);

            var reordered = Compare(doc, "<store><till>B</till><pos>A</pos></store>");
            Assert.Contains(CompareResult.OrderMismatchEqual, reordered);
            Assert.DoesNotContain(CompareResult.Different, reordered);
        }
    }
}
