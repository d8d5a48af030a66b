/*
 * Loads every lease-type record from the YasenOldEntities data context and shows them as
 * LeaseTypeViewModel wrappers, with a card for editing the selected one. The constructor sets
 * SelectedIndex to 0 and, outside the designer, runs the base RefreshCommand. RefreshInternal
 * waits on the asynchronous query and keeps the raw records in districtList. It writes the wrapped
 * list straight into the backing field and then raises the LeaseTypeList notification itself.
 * EditCanExecute builds SelectedItems from districtList, so editing depends on a refresh having
 * loaded at least one record, and EditInternal depends on SelectedItem.
 */
using System.Collections.Generic;
using System.Linq;
using Priravo.Common.Interfaces;
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF.ModalMessageBox;
using Priravo.Client.ViewModel;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
  public class LeaseTypeDictionaryListViewModel : XceedGridViewModelBase<YasenOldEntities>
  {
    #region поля и свойства

    #region Card

    /// <summary>
    /// Holds the card shown by EditInternal. The setter notifies only when a different instance is
    /// assigned.
    /// </summary>
    private LeaseTypeDictionaryCard cardContent;

    public LeaseTypeDictionaryCard CardContent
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

    #endregion

    /// <summary>
    ///   Список видов аренды
    /// </summary>
    private List<LeaseTypeViewModel> leaseTypeList;

    /// <summary>
    /// Holds the raw LeaseType records from the last refresh and is null before the first one.
    /// EditCanExecute reads it.
    /// </summary>
    private List<LeaseType> districtList;
    private IPriravoAssociation priravoAssoc;

    public List<LeaseTypeViewModel> LeaseTypeList
    {
      get => leaseTypeList;
      set
      {
        leaseTypeList = value;
        RaisePropertyChanged("LeaseTypeList");
      }
    }

    /// <summary>
    ///   Выбранный индекс из общего списка (необходимо проверить, что выбран не заголовок группировки)
    /// </summary>
    private int selectedIndex;

    public int SelectedIndex
    {
      get => selectedIndex;
      set
      {
        // A value of -1 never reaches the field, so the property keeps its previous index.
        if (value != -1)
        {
          if (selectedIndex != value)
          {
            selectedIndex = value;
            RaisePropertyChanged("SelectedIndex");
          }
        }
      }
    }

    private LeaseTypeViewModel selectedItem;

    public LeaseTypeViewModel SelectedItem
    {
      get => selectedItem;
      set
      {
        selectedItem = value;
        RaisePropertyChanged("SelectedItem");
      }
    }

    #endregion

    #region .ctor

    /// <summary>
    ///   Конструктор
    /// </summary>
    public LeaseTypeDictionaryListViewModel()
    {
      // The field is already 0, so this raises no notification.
      SelectedIndex = 0;
      if (IsInDesignMode) // для окна визуального конструктора
        return;
      RefreshCommand.Execute(null);
    }

    #endregion

    /// <summary>
    ///   Редактировалование записи
    /// </summary>
    protected override void EditInternal()
    {
      // The card is constructed first and is discarded when SelectedItem is null, so an empty
      // selection leaves the view unchanged.
      LeaseTypeDictionaryCard card = new LeaseTypeDictionaryCard();
      LeaseTypeViewModel item = SelectedItem;
      if (item == null)
        return;
      card.Initialize(item);
      CardContent = card;
      CardContainerVisibility = System.Windows.Visibility.Visible;
    }

    #region Functions

    /// <summary>
    ///   Отображение объектов
    /// </summary>
    protected override void RefreshInternal()
    {
      try
      {
        IClientContext ctx = RC.GetContext<YasenOldEntities>(); // получение контекста данных

        if (ctx == null)
          throw new UIException("Не удалось получить ClientContext. Невозможно получить данные.");
        // Requests the full set with no filter.
        System.IAsyncResult result = ctx.GetListBegin<LeaseType>(pc => pc, null, null);
        // Blocks until the query completes, so the results are available to GetListEnd on the next
        // line.
        result.AsyncWaitHandle.WaitOne();
        districtList = ctx.GetListEnd<LeaseType>(result).ToList();
        // This assigns the backing field rather than the property, so the explicit
        // RaisePropertyChanged on the next line is the only notification bound views receive.
        leaseTypeList = districtList.Select(x => new LeaseTypeViewModel(x)).ToList();
        RaisePropertyChanged("LeaseTypeList");
      }
      catch (UIException uiex)
      {
        // A UIException, such as a missing context, shows its own UIMessage without logging.
        MessageBox.Show(uiex.UIMessage, "Ошибка получения списка видов использования лесов.",
          System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
      }
      catch (System.Exception ex)
      {
        MessageBox.Show(
          "Ошибка при отображении списка видов использования лесов. Подробности в логе.", "Ошибка",
          System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
        // Any other failure shows a generic message and is passed to the ILog instance from RC.
        RC.Get<ILog>().Error(ex, true);
      }
    }

    protected override bool EditCanExecute()
    {
      // A non-empty districtList replaces SelectedItems with a wrapper for every record, which
      // makes the result true; when the list is null or empty, SelectedItems keeps its earlier
      // value, and the result depends on that value.
      if (districtList != null && districtList.Any()) SelectedItems = districtList.Select(x => new LeaseTypeViewModel(x)).ToList();
      return SelectedItems != null && SelectedItems.Count > 0;
    }


    #endregion
  }
}
