using System.Collections.Generic;
using System.Linq;
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF.ModalMessageBox;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
  /// <summary>
  /// Grid screen for work types (Vrem), ordered by their numeric code like the report filters.
  /// </summary>
  public class WorkTypeListViewModel : XceedGridViewModelBase<YasenOldEntities>
  {
    private WorkTypeDictionaryCard cardContent;
    private List<WorkTypeViewModel> workTypeList;
    private WorkTypeViewModel selectedItem;

    public WorkTypeDictionaryCard CardContent
    {
      get => cardContent;
      set
      {
        if (cardContent != value)
        {
          cardContent = value;
          RaisePropertyChanged("CardContent");
        }
      }
    }

    public List<WorkTypeViewModel> WorkTypeList
    {
      get => workTypeList;
      set
      {
        workTypeList = value;
        RaisePropertyChanged("WorkTypeList");
      }
    }

    public WorkTypeViewModel SelectedItem
    {
      get => selectedItem;
      set
      {
        selectedItem = value;
        RaisePropertyChanged("SelectedItem");
      }
    }

    public WorkTypeListViewModel()
    {
      if (IsInDesignMode)
        return;
      RefreshCommand.Execute(null);
    }

    protected override void EditInternal()
    {
      if (SelectedItem == null)
        return;
      var card = new WorkTypeDictionaryCard();
      card.Initialize(SelectedItem);
      CardContent = card;
      CardContainerVisibility = System.Windows.Visibility.Visible;
    }

    protected override void RefreshInternal()
    {
      try
      {
        IClientContext ctx = RC.GetContext<YasenOldEntities>();
        if (ctx == null)
          throw new UIException("Не удалось получить ClientContext. Невозможно получить данные.");
        WorkTypeList = ctx.GetList<Vrem>(q => q).OrderBy(x => System.Convert.ToInt32(x.Id_vrem))
          .Select(x => new WorkTypeViewModel(x)).ToList();
      }
      catch (UIException uiex)
      {
        MessageBox.Show(uiex.UIMessage, "Ошибка получения списка видов работ.",
          System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
      }
      catch (System.Exception ex)
      {
        MessageBox.Show("Ошибка при отображении списка видов работ. Подробности в логе.", "Ошибка",
          System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
        RC.Get<ILog>().Error(ex, true);
      }
    }

    protected override bool EditCanExecute()
    {
      return SelectedItem != null;
    }
  }
}
