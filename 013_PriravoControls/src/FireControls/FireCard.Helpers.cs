/*
 * Helpers for the fire card page: numbering a fire within its aviation division, resetting
 * validation errors when dynamics edits are cancelled, filling the field lists that validation
 * works from, switching font sizes, building the tab title and wrapping the save. They share the
 * page's DataContext, expected to be a DataForFire, and the isFromTempFires flag, which turns off
 * renumbering and marks the title. FillListCheckedFields must run before
 * ClearErrorsForCancelEditDynamics, because that method walks listCheckedFields. Errors surface
 * through ErrorMessage: a UIException supplies its own UIMessage, and any other exception gets a
 * generic text and is logged.
 */
namespace Priravo.Controls.FireControls
{
  using Priravo.Common.Logic;
  using Priravo.Common.ViewModel;
  using Priravo.Controls.FireControls.Model;
  using Data.Galretia.Model.Old;
  using Torsalin.Common;
  using Torsalin.Common.Notification;
  using Torsalin.Common.Querying;
  using Torsalin.ReferenceCollector;
  using Torsalin.Exceptions;
  using Torsalin.GenUI.Controls;
  using Torsalin.GenUI.Interfaces;
  using Torsalin.Interfaces.Logging;
  using Torsalin.UI.Adjustment;
  using System;
  using System.Collections.Generic;
  using System.Data.Objects;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;
  using System.Linq;
  using System.Windows;
  using System.Windows.Controls;

  /// <summary>
  /// Карточка пожара
  /// </summary>
  public partial class FireCard : PersistablePageContent,
    IEntityMonitorSubscriber<AdjustmentNotification>,
    IEntityMonitorSubscriber<FireViewModel>,
    IEntityMonitorSubscriber<CulpritFire>
  {
    /// <summary>
    /// Определяет номер пожара по данным авиаотделения.
    /// </summary>
    private void FireWindow_ChangeAO()
    {
      // Number given when auto-numbering finds neither this fire nor any other fire of the
      // division.
      int sourceId = 1;
      try
      {
        var fireData = DataContext as DataForFire;
        if (fireData == null)
          return;
        var model = GetContext();
        decimal? nFireSource = null;
        // Only a fire with a division that is not temporary data is numbered. In every other case
        // nFireSource stays null.
        if (fireData.DataFires.AloId != null && !isFromTempFires)
        {
          Guid alo = (Guid) fireData.DataFires.AloId;
          string fId = fireData.DataFires.id; // событие редактируется
          // Highest-numbered fire of the division in the current year, or with nYear 0.
          var maxNumberFire = model.GetList<Fires>(x => x
            .Where(q => q.AloId == alo && (q.nYear == currentYear || q.nYear == 0))
            .OrderByDescending(q => q.nNumber).Take(1)).FirstOrDefault();
          // The stored record of this same fire in this division, if it was saved there before.
          // Its number is kept rather than replaced.
          var maxNumberFireInCurrentAlo = model.GetList<Fires>(x => x
            .Where(q => q.AloId == alo && q.id == fId)
            .OrderByDescending(q => q.nNumber).Take(1)).FirstOrDefault();
          if (fireData.AutoNumberOnAviaBase)
          {
            // Examples: an edited fire stored with nNumber 7 keeps 7, and a stored fire with a
            // null number gets 1. A new fire whose division maximum is 12 gets 13, and a maximum
            // with a null number gives 1. With no fires at all it gets sourceId, which is 1.
            nFireSource = maxNumberFireInCurrentAlo != null
              ? maxNumberFireInCurrentAlo.nNumber ?? 1
              : (maxNumberFire != null && fireData.AutoNumberOnAviaBase
                  ? (maxNumberFire.nNumber ?? 0) + 1
                  : (fireData.AutoNumberOnAviaBase
                      ? (decimal?)sourceId
                      : null));
          }
          else
          {
            // Without auto-numbering the number already typed into the fire is kept unchanged.
            nFireSource = fireData.DataFires.nNumber != null ? fireData.DataFires.nNumber : null;
          }
        }
        // Temporary fires keep their number untouched. Otherwise the computed value is written
        // back, which is null when the fire has no AloId.
        if (!isFromTempFires)
          fireData.DataFires.nNumber = nFireSource;
      }
      catch (UIException ex)
      {
        // Exceptions are shown on the page instead of being passed to the caller.
        this.ErrorMessage = ex.UIMessage;
      }
      catch (Exception e)
      {
        ErrorMessage = "Непредвиденная ошибка. Подробности для программиста в логе";
        RC.Get<ILog>().Error(e, true);
      }
    }

    /// <summary>
    /// Сброс проверки на ошибки при отмене изменений в динамике
    /// </summary>
    /// <param name="currentDynamic"></param>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
      Justification = "Исключения, созданные на клиенте, не должны приводить к прерыванию работы программы")]
    private void ClearErrorsForCancelEditDynamics(Dinamika currentDynamic)
    {
      try
      {
        // Entries in wrongDynamics are keyed by dynamic id in Item1. Only the first match is
        // removed.
        var existedWrongDynamic = wrongDynamics
          .FirstOrDefault(x => x.Item1 == currentDynamic.id);
        if (existedWrongDynamic != null)
        {
          wrongDynamics.Remove(existedWrongDynamic);
        }
        // Re-runs the check for every registered field so the displayed errors follow the values
        // after the cancel.
        foreach (var itemCheck in listCheckedFields)
        {
          CheckCurrentDynamicFields(itemCheck.Item1);
        }
      }
      catch (UIException)
      {
        throw;
      }
      catch (Exception)
      {
        throw;
      }
    }

    /// <summary>
    /// Заполняет два листа полей для проверок.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
      Justification = "Исключения, созданные на клиенте, не должны приводить к прерыванию работы программы")]
    private void FillListCheckedFields()
    {
      try
      {
        // Add appends entries, so a second call would duplicate every entry in all three lists.
        listSquareFields.Add("PlpokZas");
        listSquareFields.Add("PlpokExpl");
        listSquareFields.Add("PlpokRez");
        listSquareFields.Add("nPverh");
        listSquareFields.Add("nPpodz");
        listSquareFields.Add("nPneles2008");
        listSquareFields.Add("nPneles");
        listSquareFields.Add("nPles_ar");
        listSquareFields.Add("nPverh_ar");
        listSquareFields.Add("nPpodz_ar");
        listSquareFields.Add("nPneles2008_ar");
        listSquareFields.Add("nPneles_ar");
        // A subset of five of the area fields above, kept in a separate list.
        listSquareSumFields.Add("PlpokZas");
        listSquareSumFields.Add("PlpokExpl");
        listSquareSumFields.Add("PlpokRez");
        listSquareSumFields.Add("nPneles2008");
        listSquareSumFields.Add("nPneles");
        // Each tuple holds the property name, the quoted label used in messages and the name of
        // the control.
        listCheckedFields.Add(new Tuple<string, string, string>("PlpokZas", "\"Защитная\"", "SqrZachit"));
        listCheckedFields.Add(new Tuple<string, string, string>("PlpokExpl", "\"Эксплуат.\"", "ctrSquareExpl"));
        listCheckedFields.Add(new Tuple<string, string, string>("PlpokRez", "\"Резервная\"", "ctrSquareRez"));
        listCheckedFields.Add(new Tuple<string, string, string>("nPverh", "\"Верховая\"", "ctrSquareVerh"));
        listCheckedFields.Add(new Tuple<string, string, string>("nPpodz", "\"Почвенная\"", "ctrSquarePoch"));
        listCheckedFields.Add(new Tuple<string, string, string>("nPneles", "\"Непокрытая\"", "ctrSquareNep"));
        listCheckedFields.Add(new Tuple<string, string, string>("nPneles2008", "\"Нелесная\"", "ctrSquareNeles"));
        listCheckedFields.Add(new Tuple<string, string, string>("nPles_ar", "\"Покрытая\" на арендуемых участках", "FieldSqrForest_ar"));
        listCheckedFields.Add(new Tuple<string, string, string>("nPverh_ar", "\"Верховая\" на арендуемых участках", "ctrSquareVerh_ar"));
        listCheckedFields.Add(new Tuple<string, string, string>("nPpodz_ar", "\"Почвенная\" на арендуемых участках", "ctrSquarePoch_ar"));
        listCheckedFields.Add(new Tuple<string, string, string>("nPneles_ar", "\"Непокрытая\" на арендуемых участках", "ctrSquareNep_ar"));
        listCheckedFields.Add(new Tuple<string, string, string>("nPneles2008_ar", "\"Нелесная\" на арендуемых участках", "ctrSquareNeles_ar"));
        listCheckedFields.Add(new Tuple<string, string, string>("FireBorderLength", "\"Кромка\"", "ctrFireBorderTxt"));        
        listCheckedFields.Add(new Tuple<string, string, string>("kod", "\"Состояние\"", "ctrStateCombo"));
        // Time has no control, so an empty string stands in for the control name.
        listCheckedFields.Add(new Tuple<string, string, string>("tDateTime", "\"Время\"", string.Empty));
        listCheckedFields.Add(new Tuple<string, string, string>("ActiveBurningArea", "\"Акт. горения\"", "txbActiveBurningArea"));
        listCheckedFields.Add(new Tuple<string, string, string>("Exported", "\"Вывезено\"", "ctrPeopleGrid"));
      }
      catch (Exception err)
      {
        // A failure is reported and logged, not thrown, so the lists may end up only partly
        // filled.
        ErrorMessage = "Непредвиденная ошибка. Подробности для программиста в логе.";
        RC.Get<ILog>().Error(string.Format(CultureInfo.CurrentCulture, "При заполнении списков полей произошла ошибка: {0}", err), true);
      }
    }

    /// <summary>
    /// Определяет возможно ли сохранение карточки пожара.
    /// </summary>
    /// <param name="canSave">Признак возможности сохранения карточки</param>
    /// <returns>Возможно ли сохранение карточки пожара.</returns>
    private bool CanSavePredicate(object canSave)
    {
      // The parameter is ignored. The answer comes only from the CanSave property.
      return CanSave;
    }

    /// <summary>
    /// Изменяет размер шрифта в приложении.
    /// </summary>
    /// <param name="o"> Параметры для преобразования</param>
    private void ChangeFontSize(object o)
    {
      try
      {
        var cb = o as ComboBox;
        // Any other object leaves cb null, so the method stops here with a UI message.
        if (!(o is ComboBox))
          throw new UIException("Ошибка получения объекта ComboBox");
        // Index 0, 1 and 2 give base sizes 12, 14 and 16, each with a header size two points
        // larger. Any other index, for example -1 when nothing is selected, changes nothing.
        switch (cb.SelectedIndex)
        {
          case 0:
            // Both the page resources and the page's own FontSize are set.
            this.Resources["BaseFontSize"] = 12d;
            this.Resources["HeaderFontSize"] = 14d;
            this.FontSize = 12d;
            break;
          case 1:
            this.Resources["BaseFontSize"] = 14d;
            this.Resources["HeaderFontSize"] = 16d;
            this.FontSize = 14d;
            break;
          case 2:
            this.Resources["BaseFontSize"] = 16d;
            this.Resources["HeaderFontSize"] = 18d;
            this.FontSize = 16d;
            break;
          default:
            break;
        }
      }
      catch (UIException ex)
      {
        this.ErrorMessage = ex.UIMessage;
      }
      catch (Exception e)
      {
        ErrorMessage = "Непредвиденная ошибка. Подробности для программиста в логе";
        RC.Get<ILog>().Error(e, true);
      }
    }

    /// <summary>
    /// Устанавливает название вкладки
    /// </summary>
    private void SetTitle()
    {
      // A new fire gets a fixed title and returns before SetCaption is called.
      if (IsNewFire)
      {
        PageTitle = "Новый пожар";
        return;
      }
      string titleFire = string.Empty;
      var fireData = DataContext as DataForFire;
      if (fireData != null)
      {
        string nFireToString = FireHelper.GetFireNumber(fireData.DataFires);
        // Example: division name "X " and number "15" give "X № 15". An empty number string gives
        // "X № 0".
        titleFire += (fireData.DataFires.Leshoz != null && !string.IsNullOrEmpty(fireData.DataFires.Leshoz.name_lesh) ? fireData.DataFires.Leshoz.name_lesh.Trim() : string.Empty)
          + " № " + (!string.IsNullOrEmpty(nFireToString) ? nFireToString : "0");
        // When the Leshoz navigation object is absent, the name is looked up by LeshozId in
        // FiresData.DataLeshoz and prepended, turning " № 15" into "X № 15". If no match is found,
        // the title starts with " № ".
        if (fireData.DataFires.Leshoz is null)
        {
          var firesLeshoz = FiresData.DataLeshoz.FirstOrDefault(a => a.LeshozId == fireData.DataFires.LeshozId);
          if (firesLeshoz != null)
          {
            titleFire = firesLeshoz.name_lesh.Trim() + titleFire;
          }
        }
        // The suffix comes after the name and number have been assembled.
        if (isFromTempFires)
        {
          titleFire += " (временные данные)";
        }
      }
      // If DataContext is not a DataForFire, the title is the empty string.
      PageTitle = titleFire;
      RC.Get<IUIPageManager>().SetCaption(PageTitle, null, srcFire);
    }

    /// <summary>
    /// Сохраняет данные пожара 
    /// </summary>
    /// <param name="o">объект</param>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
      Justification = "Исключения, созданные на клиенте, не должны приводить к прерыванию работы программы")]
    private void SaveAll(object o)
    {
      // The command path sets the KPO from meteo data before saving. Its boolean result is
      // discarded.
      fireCard.SetKpoByMeteoOnSave();
      SaveAll();
    }

    /// <summary>
    /// Сохраняет данные пожара 
    /// </summary>
    /// <returns>Признак успешности сохранения</returns>
    [SuppressMessage("Design", "CA1031: Do not catch general exception types")]
    private bool SaveAll()
    {
      // The wait overlay is collapsed only when SaveAllInternal returns. Without a finally block,
      // an exception leaves it visible.
      WaitContainerVisibility = Visibility.Visible;
      var result = SaveAllInternal();
      WaitContainerVisibility = Visibility.Collapsed;
      return result;
    }
  }
}
