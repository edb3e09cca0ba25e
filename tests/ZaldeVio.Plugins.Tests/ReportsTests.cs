using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using Microsoft.CSharp;
using Xunit;
using ZaldeVio.Contracts.Reports;

namespace ZaldeVio.Plugins.Tests
{
    public class ReportsTests
    {
        [Fact]
        public void ProcessReport_formats_through_the_extension_laid_beside_the_plugin()
        {
            // A tiny reports extension, compiled into 018's plugins/Reports/ for this test only.
            var folder = Path.Combine(PluginKernel.Checkout, "018_ZaldeVioApp", "bin", "Debug", "plugins", "Reports");
            var extension = Path.Combine(folder, "ZaldeVio.Extension.Reports.Test.dll");
            var parameters = new CompilerParameters(new[] { Path.Combine(folder, "ZaldeVio.Contracts.Reports.dll"), "System.ComponentModel.Composition.dll" }, extension);
            var result = new CSharpCodeProvider().CompileAssemblyFromSource(parameters,
                "namespace ZaldeVio.Extension.Reports.Test { [System.ComponentModel.Composition.Export(typeof(ZaldeVio.Contracts.Reports.IReportsExtension))] " +
                "public class Echo : ZaldeVio.Contracts.Reports.IReportsExtension { " +
                "public string FormatReport(string config, string[] data) { return config + \":\" + string.Join(\",\", data); } } }");
            Assert.False(result.Errors.HasErrors, string.Join("\n", result.Errors.Cast<CompilerError>()));
            try
            {
                using (var kernel = PluginKernel.Start("Reports"))
                    Assert.Equal("cfg:a,b", kernel.Channel<IReports>().ProcessReport("Echo", "Test", "cfg", new[] { "a", "b" }).Content);
            }
            finally
            {
                File.Delete(extension);
            }
        }

        [Fact]
        public void An_unknown_report_or_blank_names_are_refused()
        {
            using (var kernel = PluginKernel.Start("Reports"))
            {
                var reports = kernel.Channel<IReports>();
                Assert.EndsWith("[Test.Unknown]", reports.ProcessReport("Unknown", "Test", "cfg", new[] { "a" }).Content);
                Assert.EndsWith("methodName,extensionName", reports.ProcessReport(" ", "", "cfg", new[] { "a" }).Content);
            }
        }
    }
}
