namespace Alridex.ORB.Styles.Default
{
  using System.Windows;
  using System.Windows.Controls;

  /// <summary>
  /// Interaction logic for ORBView.xaml
  /// </summary>
  public partial class ORBView : UserControl
  {
    public ORBView()
    {
      // Named XAML elements such as OrderList stay null until this runs.
      this.InitializeComponent();      
    }
  }
}
