/*
 * Code-behind that only loads the control's XAML content and adds no logic.
 */
using System.Windows.Controls;
using Torsalin.UI.WPF;

namespace Priravo.Bkpo.UI.Controls.Photo
{
  public partial class PropGridCoordinateEditor : UserControl
  {
    public PropGridCoordinateEditor()
    {
      InitializeComponent();


    }
  }
}
