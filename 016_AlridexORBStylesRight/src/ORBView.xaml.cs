using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Alridex.ORB.Styles.Right
{
  /// <summary>
  /// Interaction logic for ORBView.xaml
  /// </summary>
  public partial class ORBView : UserControl
  {
    public ORBView()
    {
      // Loads the XAML; named elements stay null until this runs.
      InitializeComponent();
    }
  }
}
