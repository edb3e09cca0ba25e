/*
 * COM-visible entry object exposed through IFiscalPrinterObj; getFiscalPrinter returns a freshly
 * constructed FiscalPrinter on every call.
 */
using System;
using System.Runtime.InteropServices;
namespace TalvaBex
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("97F036A7-385E-4F08-AD26-04CA9E4D66BC")]
    public class FiscalPrinterObj : IFiscalPrinterObj
    {
        public IFiscalPrinter getFiscalPrinter()
        {
            return new FiscalPrinter();
        }
    }
}
