using System;
using System.Runtime.InteropServices;

namespace dorlaVia
{
    /// <summary>
    /// Exposed to COM with no generated class interface, so COM clients reach it only through late
    /// binding or interfaces it implements.
    /// </summary>
    [ComVisible(true)]
    [Guid("4E87BE88-508C-4BE7-A3D3-1BB67720B64A")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Tender 
    {
        public int Operation { get; set; }
        public int Value { get; set; }
        public string Text { get; set; }
        public TenderTypes Type { get; set; }
        public int TypeIndex { get; set; }
    }
}
