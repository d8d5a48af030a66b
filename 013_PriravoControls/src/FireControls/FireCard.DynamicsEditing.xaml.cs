/*
 * Runs the add, delete and load steps for a fire's dynamics, the time-stamped records of a fire's
 * state, each with people, technic and quarter rows. GetFireById loads the fire into srcFire, and
 * SetData needs srcFire set before it builds FiresData and binds it as DataContext. AddDynamic
 * clones the latest dynamic through CopyDinamic, zeroes its per-period counts and blocks further
 * adds; DeleteDynamic can lift that block. FillFirstAndLastDynamics recomputes srcFire's first and
 * last dynamics after loads and deletions. Errors are caught per method: a UIException's message
 * goes to ErrorMessage, and anything else gets a generic message plus a log entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Serialization;
using Priravo.Calculation;

using Priravo.Common;
using Priravo.Common.Interfaces;
using Priravo.Common.Logic;


using Priravo.Common.ViewModel;
using Priravo.Controls.FireControls.Model;






using Data.Galretia.Model.Old;



using Torsalin.Common;
using Torsalin.Common.Data;
using Torsalin.Common.Logging;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Common.Querying.Filters;
using Torsalin.Enums;
using Torsalin.Exceptions;

using Torsalin.GenUI.Controls;


using Torsalin.Interfaces.Logging;

using Torsalin.ReferenceCollector;

using Torsalin.UI.Adjustment;





using Torsalin.UI.WPF.Controls;



namespace Priravo.Controls.FireControls
{
  public partial class FireCard : PersistablePageContent,
    IEntityMonitorSubscriber<AdjustmentNotification>, IEntityMonitorSubscriber<FireViewModel>,
    IEntityMonitorSubscriber<CulpritFire>
  {
    private void AddDynamic(object o)
    {
      try
      {
        var dinamikaContext = (DataContext as DataForFire)?.DataFires?.Dinamika;
        if (dinamikaContext == null) return;

        // OrderBy is stable, so when several dynamics share the latest tDateTime, LastOrDefault
        // picks the one that comes last in the collection.
        var lastDynamic = dinamikaContext.OrderBy(q => q.tDateTime).LastOrDefault();

        var newDinamic = CopyDinamic(lastDynamic);
        // The copy still carries the last dynamic's kod, so this asks whether StatesMatrix's entry
        // for that code allows the same code again. If it does not, the code switches to the last
        // listed code that differs from it.
        if (lastDynamic != null && !StatesMatrix[lastDynamic.kod].Contains(newDinamic.kod))
        {
          newDinamic.kod = StatesMatrix[lastDynamic.kod].LastOrDefault(q => q != lastDynamic.kod);
          if (newDinamic.Pstate == null)
          {
            // Only runs when the copied Pstate reference is null; it loads the Pstate row whose
            // kod matches the new code, and it stays null if none matches.
            var c = GetContext();
            var pstate = c.GetList<Pstate>(y => y.Where(x => x.kod == newDinamic.kod)).FirstOrDefault();
            newDinamic.Pstate = pstate;
          }
        }

        // CopyDinamic tagged the child rows with the id the constructor gave, so every child
        // collection is re-pointed to this new id here and in the loops below.
        newDinamic.id = cGuid.Guid();
        foreach (var dinamikaKvartal in newDinamic.DinamikaKvartal) dinamikaKvartal.DinamikaId = newDinamic.id;
        // Per-period counts and the Nevisad reference with its id are cleared, so the new record
        // starts with only the carried-over state.
        newDinamic.nPr = 0;
        newDinamic.nSp = 0;
        newDinamic.nDost = 0;
        newDinamic.nDostAvia = 0;
        newDinamic.Nevisad = null;
        newDinamic.id_nevisad = null;
        if (newDinamic.Pstate != null && newDinamic.Pstate.kod == 7) newDinamic.ActiveBurningArea = 0;
        foreach (var peopleWork in newDinamic.PeopleWork)
        {
          peopleWork.DinamikaId = newDinamic.id;
          // Workers carry over minus those exported: Working 12 and Exported 5 give 7. A null
          // Exported counts as 0, and a null Working stays null. The cast is needed because short?
          // arithmetic yields int?.
          peopleWork.Working = (short?)(peopleWork.Working - (peopleWork.Exported ?? 0));
          peopleWork.Delivered = 0;
          peopleWork.DeliveredAir = 0;
          peopleWork.Exported = 0;
          peopleWork.Required = 0;
        }

        foreach (var technicWork in newDinamic.TechnicWork)
        {
          technicWork.DinamikaId = newDinamic.id;
          technicWork.Required = 0;
        }

        newDinamic.dEdit = DateTime.Now;

        if (lastDynamic != null)
        {
          // CopyDinamic stamps the current time cut to the whole minute. If the last dynamic has
          // exactly that stamp, for example both at 14:30:00, the new one moves to 14:30:01 so
          // ordering by time has no tie.
          if (lastDynamic.tDateTime.Equals(newDinamic.tDateTime)) newDinamic.tDateTime = newDinamic.tDateTime.AddSeconds(1);
        }

        dinamikaContext.Add(newDinamic);
        // The id is recorded both in newDynamics and in EditedDynamics below, so the record is
        // known as newly created and as edited.
        newDynamics.Add(newDinamic.id);
        srcFire.LastDinamika = newDinamic;
        CheckNewDynamic(newDinamic);

        // Index Count - 1 selects the final entry of the list, where the appended dynamic is
        // expected to appear.
        ListDynamics.SelectedIndex = srcFire.Dinamika.Count - 1;

        EditedDynamics.Add(newDinamic.id);
        NotifyPropertyChanged(nameof(EditedDynamics));
        NotifyPropertyChanged("DataFires.Dinamika");
        IsDirty = true;
        // Adding stays blocked until DeleteDynamic turns it back on.
        IsAddDynamicEnabled = false;
      }
      catch (UIException e)
      {
        ErrorMessage = e.UIMessage;
      }
      catch (Exception ex)
      {
        // Other errors show a generic message, and the full exception text goes to the log.
        ErrorMessage = "Во время создания динамики произошла непредвиденная ошибка. Подробности для программиста в логе.";
        RC.Get<ILog>().Error($"Ошибка при создании динамики {ex}.", true);
      }
    }

    /// <summary>
    /// Удалить динамику
    /// </summary>
    private void DeleteDynamic(object o)
    {
      try
      {
        // A null argument or one that is not a Dinamika ends the method with nothing changed.
        var currentDynamic = o as Dinamika;
        if (currentDynamic == null) return;
        var culture = CultureInfo.GetCultureInfo("ru-RU");
        // The ru-RU culture and the fixed pattern give a two-digit day, month and year plus
        // 24-hour time in the prompt.
        string dateStr = currentDynamic.tDateTime.ToString("dd.MM.yy HH:mm", culture);
        if (MessageBox.Show($@"Вы действительно хотите удалить динамику за {dateStr}?", @"Подтверждение...",
          MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
        {
          // Answering No, or a DataContext that is not DataForFire, leaves everything as it was.
          if (!(DataContext is DataForFire data_context)) return;
          // Adding is re-enabled only when it was blocked and the selected row is the final one.
          // The check uses the list selection, not the position of the dynamic being deleted.
          if (!IsAddDynamicEnabled && ListDynamics.SelectedIndex == ListDynamics.Items.Count - 1) IsAddDynamicEnabled = true;

          // Walking backwards keeps the remaining indices valid while quarter rows are removed
          // from the same list.
          for (int i = currentDynamic.DinamikaKvartal.Count - 1; i >= 0; i--)
          {
            var d2 = currentDynamic.DinamikaKvartal[i];
            if (d2 != null)
            {
              currentDynamic.DinamikaKvartal.Remove(d2);
            }
          }

          // The dynamic is taken out of the bound collection and then marked as deleted for change
          // tracking.
          data_context.DataFires.Dinamika.Remove(currentDynamic);
          currentDynamic.MarkAsDeleted();
          // First and last are recomputed after the removal, so they never point at the deleted
          // record.
          FillFirstAndLastDynamics();

          // WrongDynamics tuples are keyed by dynamic id in Item1; only the first matching entry
          // is removed.
          var wrongDinamic = WrongDynamics.FirstOrDefault(x => x.Item1 == currentDynamic.id);
          if (wrongDinamic != null) WrongDynamics.Remove(wrongDinamic);

          // Each tracked field is checked again against the dynamics that remain.
          foreach (var tuple in listCheckedFields)
          {
            CheckCurrentDynamicFields(tuple.Item1);
          }
          
          NotifyPropertyChanged(nameof(WrongDynamics));
        }
      }
      catch (UIException ex)
      {
        ErrorMessage = ex.UIMessage;
      }
      catch (Exception e)
      {
        ErrorMessage = "Во время удаления динамики произошла непредвиденная ошибка. Подробности для программиста в логе.";
        RC.Get<ILog>().Error($"Во время удаления динамики произошла непредвиденная ошибка: {e}", true);
      }
    }

    private void fireCard_NeedGisCoordinates(object sender, NeedGisCoordinateEventArgs e)
    {
      // Passes the event through to NeedGisCoordinates with the original sender; with no
      // subscribers nothing happens.
      NeedGisCoordinates?.Invoke(sender, e);
    }

    /// <summary>
    /// Copies the dynamic's public instance properties by reflection, then rebuilds its child rows
    /// with fresh ids. On error the result is null, or a partly filled copy if the failure came
    /// after construction.
    /// </summary>
    private Dinamika CopyDinamic(Dinamika dinamic)
    {
      Dinamika newDinamic = null;

      try
      {
        // This throw is caught below, so a null input ends with ErrorMessage set and a null
        // result.
        if (dinamic == null) throw new ArgumentNullException(nameof(dinamic));

        var properties = dinamic.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
        newDinamic = new Dinamika();
        foreach (var property in properties)
        {
          switch (property.Name)
          {
            // The change tracker, the three child collections (rebuilt below), id, the Fires
            // navigation and DisplayName are skipped. The copy therefore keeps the id its
            // constructor gives, while id_fires is copied.
            case "ChangeTracker":
            case "PeopleWork":
            case "TechnicWork":
            case "DinamikaKvartal":
            case "id":
            case "Fires":
            case "DisplayName":
              continue;
            case "tDateTime":
              // Seconds and milliseconds are removed from the current time, so 14:30:47.250
              // becomes 14:30:00.
              var date = DateTime.Now;
              date = date
                .AddSeconds(-date.Second)
                .AddMilliseconds(-date.Millisecond);
              property.SetValue(newDinamic, date);
              continue;
          }

          // Values are assigned as they are, so reference-typed properties such as Pstate end up
          // shared by both dynamics.
          property.SetValue(newDinamic, property.GetValue(dinamic));
        }

        foreach (var peopleWork in dinamic.PeopleWork)
        {
          // A people row is copied only if at least one of the six counts is non-zero; null counts
          // as zero.
          if (peopleWork.Delivered.GetValueOrDefault() == 0 && peopleWork.DeliveredAir.GetValueOrDefault() == 0 &&
              peopleWork.Working.GetValueOrDefault() == 0 && peopleWork.Required.GetValueOrDefault() == 0 &&
              peopleWork.Planned.GetValueOrDefault() == 0 && peopleWork.Exported.GetValueOrDefault() == 0) continue;

          var properties2 = peopleWork.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
          var newPeopleWork = new PeopleWork();
          foreach (var property in properties2)
          {
            switch (property.Name)
            {
              case "ChangeTracker":
              case "Dinamika":
              case "DisplayName":
                continue;
              case "PeopleWorkId":
                // Each copied row gets its own new Guid, so it never collides with the source row.
                property.SetValue(newPeopleWork, Guid.NewGuid());
                continue;
              case "DinamikaId":
                // newDinamic.id is read here before AddDynamic assigns a new id, so it holds the
                // value Dinamika's constructor gives it; AddDynamic updates these rows after it
                // changes the id.
                property.SetValue(newPeopleWork, newDinamic.id);
                continue;
            }

            property.SetValue(newPeopleWork, property.GetValue(peopleWork));
          }

          newDinamic.PeopleWork.Add(newPeopleWork);
        }

        foreach (var technicWork in dinamic.TechnicWork)
        {
          // Technic rows with Amount, Required and Planned all zero or null are left out.
          if (technicWork.Amount.GetValueOrDefault() == 0 && technicWork.Required.GetValueOrDefault() == 0 &&
              technicWork.Planned.GetValueOrDefault() == 0) continue;

          var properties2 = technicWork.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
          var newTechnicWork = new TechnicWork();
          foreach (var property in properties2)
          {
            switch (property.Name)
            {
              case "ChangeTracker":
              case "Dinamika":
              case "DisplayName":
                continue;
              case "TechnicWorkId":
                property.SetValue(newTechnicWork, Guid.NewGuid());
                continue;
              case "DinamikaId":
                property.SetValue(newTechnicWork, newDinamic.id);
                continue;
            }

            property.SetValue(newTechnicWork, property.GetValue(technicWork));
          }

          newDinamic.TechnicWork.Add(newTechnicWork);
        }

        // Quarter rows are copied with no filter, so every one carries over.
        foreach (var dinamikaKvartal in dinamic.DinamikaKvartal)
        {
          var properties2 = dinamikaKvartal.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
          var newDinamikaKvartal = new DinamikaKvartal();
          foreach (var property in properties2)
          {
            switch (property.Name)
            {
              case "ChangeTracker":
              case "Dinamika":
              case "DisplayName":
                continue;
              case "DinamikaKvartalId":
                property.SetValue(newDinamikaKvartal, Guid.NewGuid());
                continue;
              case "DinamikaId":
                property.SetValue(newDinamikaKvartal, newDinamic.id);
                continue;
            }

            property.SetValue(newDinamikaKvartal, property.GetValue(dinamikaKvartal));
          }

          newDinamic.DinamikaKvartal.Add(newDinamikaKvartal);
        }
      }
      catch (UIException e)
      {
        ErrorMessage = e.UIMessage;
      }
      catch (Exception e)
      {
        ErrorMessage = "Во время копирования динамики произошла непредвиденная ошибка. Подробности для программиста в логе.";
        RC.Get<ILog>().Error($"Во время копирования динамики произошла непредвиденная ошибка: {e}", true);
      }

      return newDinamic;
    }

    /// <summary>
    ///   Задаёт данные
    /// </summary>
    /// <param name="context"></param>
    private void SetData(IClientContext context)
    {
      try
      {
        // This throw is caught below and ends in the generic error message, because it is not a
        // UIException.
        if (srcFire == null)
          throw new TorsalinException("Не определен пожар");

        // Must run before the year fallback, which reads FirstDinamika.
        FillFirstAndLastDynamics();
        // Получение года расчетов. Если год определен у пожара - берется из него, иначе - из первой динамики
        if (srcFire.nYear != 0)
        {
          currentYear = (short)srcFire.nYear;
        }
        else
        {
          if (srcFire.FirstDinamika != null)
            currentYear = (short)srcFire.FirstDinamika.tDateTime.Year;
          else
            throw new TorsalinException("Не задана первая динамика пожара");
        }

        FiresData = new DataForFire(srcFire, codTer, autoFireNumber, autoBigFireNumber, autoAbFireNumber, autoCalculateKPO, coordinatesFormat);
        FiresData.FillData(context, priravoAssoc, currentYear);

        FillListCheckedFields();

        // Получаем список сил и средств для каждого пожара
        var fireId = FiresData.DataFires.id;
        // These lookups are keyed by dynamic id, and a dynamic with no entry keeps whatever it had
        // until the fallback below.
        var people = FireHelper.GetPeopleOfFire(fireId);
        var technics = FireHelper.GetTehnicOfFire(fireId);
        var vss = FireHelper.GetVS(fireId);

        foreach (var dinamik in FiresData.DataFires.Dinamika)
        {
          if (people.ContainsKey(dinamik.id)) dinamik.PeopleList = people[dinamik.id];

          if (technics.ContainsKey(dinamik.id)) dinamik.TechnicList = technics[dinamik.id];

          // When the fire-wide lookup gave nothing, the text is built from the dynamic itself; if
          // that is empty too, a placeholder saying there is no data is shown.
          if (string.IsNullOrEmpty(dinamik.PeopleList))
          {
            dinamik.PeopleList = FireHelper.GetPeopleOfDinamika(dinamik);
            if (string.IsNullOrEmpty(dinamik.PeopleList)) dinamik.PeopleList = "Нет данных";
          }

          if (string.IsNullOrEmpty(dinamik.TechnicList))
          {
            dinamik.TechnicList = FireHelper.GetTehnicOfDinamika(dinamik);
            if (string.IsNullOrEmpty(dinamik.TechnicList)) dinamik.TechnicList = "Нет данных";
          }

          if (vss.ContainsKey(dinamik.id)) dinamik.VSList = vss[dinamik.id];
        }


        if (IsNewFire == true)
        {
          // DataContext stays unset during the ALO and leshoz assignments and is set again once
          // they are done.
          DataContext = null;
        }

        // Проверяем себя на присутствие в данном году
        var abCode = priravoAssoc.AviabaseCode;
        // The ALO has to match both the aviabase code and the current year; it is assigned only
        // when isNewFire holds.
        var curALO =
          FiresData.DataALO.FirstOrDefault(a => a.alo_bzo == abCode && a.Year == currentYear);
        if (curALO != null && isNewFire)
        {
          FiresData.DataFires.ALO = curALO;
          FiresData.DataFires.AloId = curALO.AloId;
        }

        // Проверяем наличие лесхоза с таким же кодом
        var leshozCode = !string.IsNullOrEmpty(priravoAssoc.LhCode) ? priravoAssoc.LhCode.Trim() : "";
        if (!string.IsNullOrEmpty(leshozCode))
        {
          var curLeshoz = FiresData.DataLeshoz.FirstOrDefault(a => a.cod_leshoz.Trim() == leshozCode &&
                                                                   a.Year == currentYear && a.cod_lesvo == "00");
          if (curLeshoz != null && isNewFire)
          {
            FiresData.DataFires.Leshoz = curLeshoz;
            FiresData.DataFires.LeshozId = curLeshoz.LeshozId;
            // A matched leshoz that has its own AloId replaces the ALO chosen above, but only if
            // that ALO is in DataALO.
            if (curLeshoz.AloId != null)
            {
              var ALO = FiresData.DataALO.FirstOrDefault(a => a.AloId == curLeshoz.AloId);
              if (ALO != null)
              {
                FiresData.DataFires.ALO = ALO;
                FiresData.DataFires.AloId = ALO.AloId;
              }
            }
          }
        }

        DataContext = FiresData;
        // The handler is attached to the newly built FiresData.DataFires, so each SetData call
        // subscribes to a fresh object.
        FiresData.DataFires.PropertyChanged += FireCard_PropertyChanged;

        // The numbers are recorded as they were at load time, with null stored as 0.
        numberKrupOld = srcFire.nNumberKrup ?? 0;
        numberAloOld = srcFire.nNumber ?? 0;

        // A null WasNotViewed counts as false. The flag is cleared and saved at once, outside
        // the card's unsaved edits, and only for fires that already exist.
        if (srcFire.WasNotViewed == true && !IsNewFire)
        {
          srcFire.WasNotViewed = false;
          ObjectProvider.SaveObject(srcFire);
          context.Notify(new EntityStateEntry(srcFire, EntityState.Modified));
          UpdateFire();
        }

        SetTitle();
        FireWindow_ChangeAO();
      }
      catch (UIException ex)
      {
        // The UI message is prefixed with a general "data retrieval error" label.
        ErrorMessage = $"Ошибка получения данных {ex.UIMessage}";
      }
      catch (Exception ex)
      {
        ErrorMessage = "Непредвиденная ошибка при получении данных. Подробности для программиста в логе";
        RC.Get<ILog>().Error($"Ошибка получения данных {ex}", true);
      }
    }

    /// <summary>
    /// Loads the single fire with the given id together with its dynamics and their child rows,
    /// states, formations, leshoz and Okatok. srcFire becomes null when no fire matches. Exceptions
    /// go to the caller.
    /// </summary>
    private void GetFireById(IClientContext context, string fireId)
    {
      try
      {
        srcFire = ObjectProvider.GetList(new List<FilterDescriptor>
        {
          new FilterDescriptor("id", FilterCondition.Equal, fireId)
        }, new[] { "Dinamika.Pstate", "Dinamika.PeopleWork.PeopleType", "Dinamika.TechnicWork.TechnicType",
        "Dinamika.TechnicWork.PeopleType",
        "Dinamika.DinamikaKvartal", "Leshoz", "Leshoz.Ter",
        "Dinamika.PeopleWork.FireFightingFormation",
        "Dinamika.TechnicWork.FireFightingFormation",
        "Okatok", "Okatok.RNK" }).Cast<Fires>().FirstOrDefault();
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

    private void FillFirstAndLastDynamics()
    {
      // Each of these checks throws TorsalinException, so callers see failures through their own
      // catch blocks.
      if (srcFire == null)
        throw new TorsalinException("Не задан пожар");
      if (string.IsNullOrWhiteSpace(srcFire.id))
        throw new TorsalinException("Не задан идентификатор пожара");
      if (srcFire.Dinamika == null)
        throw new TorsalinException("Пожар не содержит динамик");

      // Only dynamics whose id_fires equals the fire's id count. With none, both properties become
      // null, and with a single one both point at it.
      srcFire.FirstDinamika =
        srcFire.Dinamika.Where(w => w.id_fires == srcFire.id).OrderBy(o => o.tDateTime).FirstOrDefault();
      srcFire.LastDinamika = srcFire.Dinamika.Where(w => w.id_fires == srcFire.id).OrderByDescending(o => o.tDateTime)
        .FirstOrDefault();
    }
  }
}
