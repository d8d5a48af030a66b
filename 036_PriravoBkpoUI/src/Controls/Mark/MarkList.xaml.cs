/*
 * Sets up the mark list view from its XAML; the selection-changed and date-range handlers have
 * empty bodies, so selecting rows or finishing a date range does nothing here.
 */
using Priravo.Client;
using Data.Galretia.Client;
using Data.Galretia.Model.Old;
using System.Data.Entity;
using System.Windows;
using Xceed.Wpf.DataGrid;

namespace Priravo.Bkpo.UI.Controls.Mark
{
  /// <summary>
  /// MarkList.xaml 的交互逻辑
  /// </summary>
  public partial class MarkList
  {
    public MarkList()
    {
      InitializeComponent();
    }

    private void DataGridControlSelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
    {
    }

    private void DateRangeExtendedControl_OnFinished(object sender, RoutedEventArgs e)
    {
    }
  }
}
