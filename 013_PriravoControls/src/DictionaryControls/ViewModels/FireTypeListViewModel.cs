/*
 * Loads the active fire-type records (those whose act field is non-zero) from the YasenOldEntities
 * data context and shows them as a list of FireTypeViewModel wrappers, with a card for editing the
 * selected one. The constructor sets SelectedIndex to 0 and, outside the designer, runs the base
 * RefreshCommand. RefreshInternal blocks on the query, keeps the raw Pvid records in pvidList and
 * publishes the wrapped list. EditCanExecute reads pvidList, so a refresh must have loaded records
 * before it rebuilds SelectedItems, and EditInternal needs SelectedItem to be set by the view.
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
  public class FireTypeListViewModel : XceedGridViewModelBase<YasenOldEntities>
  {
    #region поля и свойства

    #region Card

    /// <summary>
    /// Holds the card shown for editing. EditInternal replaces it with a new instance each time,
    /// and the equality check skips the notification when the same card is assigned again.
    /// </summary>
    private FireTypeDictionaryCard cardContent;

    public FireTypeDictionaryCard CardContent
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
    ///   Список видов пожаров
    /// </summary>
    private List<FireTypeViewModel> fireTypeList;

    /// <summary>
    /// Holds the raw records from the last refresh and is null before the first one. EditCanExecute
    /// builds its selection from this list, not from FireTypeList.
    /// </summary>
    private List<Pvid> pvidList;

    public List<FireTypeViewModel> FireTypeList
    {
      get => fireTypeList;
      set
      {
        fireTypeList = value;
        RaisePropertyChanged("FireTypeList");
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
        // A value of -1 is dropped, so the property keeps its previous index instead of becoming
        // -1.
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

    private FireTypeViewModel selectedItem;

    public FireTypeViewModel SelectedItem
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
    public FireTypeListViewModel()
    {
      // The field already starts at 0, so this assignment raises no notification.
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
      // The card is created before the null check, so when nothing is selected it is simply
      // discarded and CardContent and the card visibility stay unchanged.
      FireTypeDictionaryCard card = new FireTypeDictionaryCard();
      FireTypeViewModel item = SelectedItem;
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
        // Only records with a non-zero act are requested; for example, records with act 1 and act
        // 0 give one row.
        System.IAsyncResult result = ctx.GetListBegin<Pvid>(pc => pc.Where(w => w.act != 0), null, null);
        // Blocks the calling thread until the query finishes, so the lists below are filled before
        // the method returns.
        result.AsyncWaitHandle.WaitOne();
        pvidList = ctx.GetListEnd<Pvid>(result).ToList();
        FireTypeList = pvidList.Select(x => new FireTypeViewModel(x)).ToList();
        RaisePropertyChanged("FireTypeList");
      }
      catch (UIException uiex)
      {
        // A UIException carries its own user-facing text, so that text is shown as is and nothing
        // is logged.
        MessageBox.Show(uiex.UIMessage, "Ошибка получения списка населенных пунктов.",
          System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
      }
      catch (System.Exception ex)
      {
        MessageBox.Show(
          "Ошибка при отображении списка населенных пунктов. Подробности в логе.", "Ошибка",
          System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
        // Any other failure gets a generic message, and the exception goes to the logger obtained
        // from RC.
        RC.Get<ILog>().Error(ex, true);
      }
    }

    protected override bool EditCanExecute()
    {
      // While pvidList has records, SelectedItems is replaced by a new wrapper for every loaded
      // record, so three loaded records enable the command with three items; with no records, the
      // result depends on what SelectedItems already held.
      if (pvidList != null && pvidList.Any())
        SelectedItems = pvidList.Select(x => new FireTypeViewModel(x)).ToList();
      return SelectedItems != null && SelectedItems.Count > 0;
    }


    #endregion
  }
}
