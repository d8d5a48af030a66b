/*
 * Loads every forest-category record (Les) from the YasenOldEntities data context, with no filter,
 * and shows them as ForestCategoryViewModel wrappers, with a card for editing the selected one.
 * The constructor sets SelectedIndex to 0 and, outside the designer, runs the base RefreshCommand.
 * RefreshInternal waits for the query, stores the raw records in LesList and publishes the wrapped
 * list through ForestCategoryList. EditCanExecute derives its selection from LesList, and
 * EditInternal opens a card only for a non-null SelectedItem.
 */
using System.Collections.Generic;
using System.Linq;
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
  public class ForestCategoryListViewModel : XceedGridViewModelBase<YasenOldEntities>
  {
    #region поля и свойства

    #region Card

    /// <summary>
    /// Holds the card for the record being edited. Assigning the same instance again raises no
    /// notification.
    /// </summary>
    private ForestCategoryDictionaryCard cardContent;

    public ForestCategoryDictionaryCard CardContent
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
    ///   Список категорий лесов
    /// </summary>
    private List<ForestCategoryViewModel> forestCategoryList;
    /// <summary>
    /// Holds the raw Les records from the last refresh and is null until one completes.
    /// EditCanExecute reads it to decide whether editing is possible.
    /// </summary>
    private List<Les> LesList;

    public List<ForestCategoryViewModel> ForestCategoryList
    {
      get => forestCategoryList;
      set
      {
        forestCategoryList = value;
        RaisePropertyChanged("ForestCategoryList");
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
        // An incoming -1 is ignored, so the property keeps the last real index.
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

    private ForestCategoryViewModel selectedItem;

    public ForestCategoryViewModel SelectedItem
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
    public ForestCategoryListViewModel()
    {
      // This matches the field's default of 0, so no change notification is raised here.
      SelectedIndex = 0;
      if (IsInDesignMode) // для окна визуального конструктора
        return;
      // In design mode the constructor returns before this call, so no data context is requested
      // there.
      RefreshCommand.Execute(null);
    }

    #endregion

    /// <summary>
    ///   Редактировалование записи
    /// </summary>
    protected override void EditInternal()
    {
      // A new card is built on every call. If no item is selected, the method returns before the
      // card is shown or initialized.
      ForestCategoryDictionaryCard card = new ForestCategoryDictionaryCard();
      ForestCategoryViewModel item = SelectedItem;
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
        // The identity query pc => pc requests the whole set, so inactive rows are included as
        // well.
        System.IAsyncResult result = ctx.GetListBegin<Les>(pc => pc, null, null);
        // Waits on the handle so that GetListEnd gets a finished result and the assignments below
        // run synchronously.
        result.AsyncWaitHandle.WaitOne();
        LesList = ctx.GetListEnd<Les>(result).ToList();
        ForestCategoryList = LesList.Select(x => new ForestCategoryViewModel(x)).ToList();
        RaisePropertyChanged("ForestCategoryList");
      }
      catch (UIException uiex)
      {
        // A UIException, including the one thrown for a missing context, shows its own UIMessage
        // and is not logged.
        MessageBox.Show(uiex.UIMessage, "Ошибка получения списка населенных пунктов.",
          System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
      }
      catch (System.Exception ex)
      {
        MessageBox.Show(
          "Ошибка при отображении списка населенных пунктов. Подробности в логе.", "Ошибка",
          System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
        // Any other exception is logged through the ILog instance from RC after the generic
        // message is closed.
        RC.Get<ILog>().Error(ex, true);
      }
    }

    protected override bool EditCanExecute()
    {
      // When records are loaded, SelectedItems becomes a wrapper for each one, so the check below
      // is true whenever LesList is non-empty; otherwise it uses the SelectedItems value already
      // present.
      if (LesList != null && LesList.Any()) SelectedItems = LesList.Select(x => new ForestCategoryViewModel(x)).ToList();
      return SelectedItems != null && SelectedItems.Count > 0;
    }


    #endregion
  }
}
