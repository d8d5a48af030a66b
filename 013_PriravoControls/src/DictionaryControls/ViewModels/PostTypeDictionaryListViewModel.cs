/*
 * Loads every position record (Dolg) from the YasenOldEntities data context, wraps each one in a
 * PostTypeViewModel, and fills in each wrapper's KatDolgName from the KatDolg category records. It
 * also provides a card for editing the selected position. The constructor sets SelectedIndex to 0
 * and, outside the designer, runs the base RefreshCommand. RefreshInternal first fetches the
 * positions by blocking on the asynchronous call, then fetches the categories with a synchronous
 * GetList, and matches the two in memory. EditCanExecute builds SelectedItems from the raw
 * positions held in districtList, and EditInternal opens a card for SelectedItem.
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
  public class PostTypeDictionaryListViewModel : XceedGridViewModelBase<YasenOldEntities>
  {
    #region поля и свойства

    #region Card

    /// <summary>
    /// Holds the edit card. A new one is assigned on each EditInternal call that has a selection.
    /// </summary>
    private PostTypeDictionaryCard cardContent;

    public PostTypeDictionaryCard CardContent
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
    ///   Список должностей
    /// </summary>
    private List<PostTypeViewModel> postTypeList;

    /// <summary>
    /// Holds the raw Dolg records from the last refresh and is null until one succeeds.
    /// EditCanExecute reads it.
    /// </summary>
    private List<Dolg> districtList;

    public List<PostTypeViewModel> PostTypeList
    {
      get => postTypeList;
      set
      {
        postTypeList = value;
        RaisePropertyChanged("PostTypeList");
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
        // A -1 is ignored, so the previous index stays in place.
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

    private PostTypeViewModel selectedItem;

    public PostTypeViewModel SelectedItem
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
    public PostTypeDictionaryListViewModel()
    {
      // Matches the default value, so the setter raises nothing here.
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
      // The card is discarded unused when SelectedItem is null. In that case CardContent and the
      // card visibility are left as they were.
      PostTypeDictionaryCard card = new PostTypeDictionaryCard();
      PostTypeViewModel item = SelectedItem;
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
        System.IAsyncResult result = ctx.GetListBegin<Dolg>(pc => pc, null, null);
        // Blocks until the position query completes before its results are read.
        result.AsyncWaitHandle.WaitOne();
        districtList = ctx.GetListEnd<Dolg>(result).ToList();
        PostTypeList = districtList.Select(x => new PostTypeViewModel(x)).ToList();
        // The category query runs only when positions were loaded, so an empty result causes no
        // second request.
        if (PostTypeList.Any())
        {
          // All categories are read once, so each position is matched in memory rather than by its
          // own query.
          List<KatDolg> katDolgList = ctx.GetList<KatDolg>().ToList();
          PostTypeList.ForEach(o =>
          {
            // Matches a position's id_katdolg to a category id, and FirstOrDefault takes the first
            // match if ids repeat. With no match, KatDolgName is left unset. A matched name loses
            // its trailing spaces, so "Guard   " becomes "Guard".
            KatDolg dolgName = katDolgList.FirstOrDefault(x => x.id == o.id_katdolg);
            if (dolgName != null)
              o.KatDolgName = dolgName.cName.TrimEnd();
          });
        }
        // The setter notified before the names were filled in, so raising again here makes
        // bindings re-read the list with KatDolgName set.
        RaisePropertyChanged("PostTypeList");
      }
      catch (UIException uiex)
      {
        // A UIException shows its own UIMessage and is not logged.
        MessageBox.Show(uiex.UIMessage, "Ошибка получения списка видов использования лесов.",
          System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
      }
      catch (System.Exception ex)
      {
        MessageBox.Show(
          "Ошибка при отображении списка видов использования лесов. Подробности в логе.", "Ошибка",
          System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
        // Any other failure, including one in the category query, is logged through the ILog
        // instance from RC.
        RC.Get<ILog>().Error(ex, true);
      }
    }

    protected override bool EditCanExecute()
    {
      // When positions are loaded, SelectedItems receives a new wrapper for each one, and these
      // wrappers have no KatDolgName filled in. With no positions loaded, the check uses the
      // SelectedItems value already present.
      if (districtList != null && districtList.Any()) SelectedItems = districtList.Select(x => new PostTypeViewModel(x)).ToList();
      return SelectedItems != null && SelectedItems.Count > 0;
    }


    #endregion
  }
}
