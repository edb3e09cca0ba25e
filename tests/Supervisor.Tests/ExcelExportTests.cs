using System;
using System.Collections.Generic;
using System.IO;
using ActionLib.DataListControls;
using ClosedXML.Excel;
using Xunit;

// The Excel export of a data list, in DataListToExcel.export's order: create the file with the title row,
// reopen it and append the rows after the titles.
public class ExcelExportTests
{
    [Fact]
    public void ExportWritesTitlesThenRowsAsText()
    {
        string dir = Path.Combine(Path.GetTempPath(), "excel-" + Guid.NewGuid().ToString("N"));
        try
        {
            var eb = new ExcelBase(dir, "report");
            Assert.True(eb.createFile());
            eb.setTitleRow(new List<string> { "Z No", "Amount" });
            eb.save();
            eb.close();
            eb.openFile();
            eb.addElement(new List<string> { "007", "12,50" });
            eb.addElement(new List<string> { "only one" });   // wrong column count: skipped
            eb.addElement(new List<string> { "008", "1,00" });
            eb.save();
            eb.close();

            using (var x = new XLWorkbook(Path.Combine(dir, "report.xlsx")))
            {
                var s = x.Worksheet(1);
                Assert.Equal("Z No", s.Cell(1, 1).GetString());
                Assert.Equal("007", s.Cell(2, 1).GetString());
                Assert.Equal("1,00", s.Cell(3, 2).GetString());
                Assert.True(s.Cell(4, 1).IsEmpty());
            }
        }
        finally
        {
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void ExportGivesTheCallersCultureBack()
    {
        string dir = Path.Combine(Path.GetTempPath(), "excel-" + Guid.NewGuid().ToString("N"));
        var before = System.Threading.Thread.CurrentThread.CurrentCulture;
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("tr-TR");
        try
        {
            var eb = new ExcelBase(dir, "report");
            Assert.True(eb.createFile());
            eb.close();
            Assert.Equal("tr-TR", System.Threading.Thread.CurrentThread.CurrentCulture.Name);
        }
        finally
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = before;
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }
    }
}
