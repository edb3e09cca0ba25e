// Stand-in for the WPF Toolkit (2008), which NuGet does not serve. Its DataGrid and DatePicker became part of
// WPF in .NET 4; these types map the toolkit's xmlns onto the in-box controls, so the XAML that names
// http://schemas.microsoft.com/wpf/2008/toolkit compiles and runs unchanged.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/wpf/2008/toolkit", "Microsoft.Windows.Controls")]

namespace Microsoft.Windows.Controls
{
    public class DataGrid : System.Windows.Controls.DataGrid { }

    public class DatePicker : System.Windows.Controls.DatePicker { }
}
