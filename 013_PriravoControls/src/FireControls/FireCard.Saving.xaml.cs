/*
 * Saves the fire held in srcFire and reports failure through ErrorMessage and a false result. The
 * order is: big-fire number and save validation, the start-of-firefighting time taken from the
 * dynamics, checks that every people and technic row has a type, and a user confirmation when
 * fields important for synchronization changed. Then the fire is saved and its change tracking
 * reset, the context is notified, and the two embedded tab controls save their own changes. Last,
 * the card is reloaded in place. SaveAllInternal calls CheckSaveWarnings and ReloadFireData.
 */
using Priravo.Common.Model;

using Priravo.Common.ViewModel;








using Priravo.Controls.FireControls.Model;


using Data.Galretia.Model.Old;
using Torsalin.Common;
using Torsalin.Common.Notification;
using Torsalin.Exceptions;
using Torsalin.GenUI.Controls;
using Torsalin.Gis.MapX;



using Torsalin.ReferenceCollector;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using Torsalin.Common.Querying;


using Xceed.Wpf.DataGrid;
using System.Windows.Threading;
using Xceed.Wpf.Toolkit.Primitives;
using Torsalin.Common.Helpers;
using Data.Linking.Model.Old;

namespace Priravo.Controls.FireControls
{
    /// <summary>
    /// Карточка пожара
    /// </summary>
    public partial class FireCard : PersistablePageContent, IEntityMonitorSubscriber<Torsalin.UI.Adjustment.AdjustmentNotification>,
        IEntityMonitorSubscriber<FireViewModel>, IEntityMonitorSubscriber<CulpritFire>
    {
        /// <summary>
        /// Сохранение объекта пожара
        /// </summary>
        /// <returns></returns>
        private bool SaveAllInternal()
        {
            try
            {
                // ErrorMessage starts empty because ValidateSave can write into it, and the
                // message is read back a few lines below.
                this.ErrorMessage = string.Empty;

                // Обработка номера крупного пожара
                var context = this.GetContext();
                // The big-fire number is checked before ValidateSave, but its message is applied
                // only after ValidateSave has passed.
                var resultCheckBigFire = CheckBigFireNumber(context);
                if (!ValidateSave(context))
                    return false;

                // ValidateSave can return true and still leave a message in ErrorMessage. That
                // message then blocks the save in the same way as a big-fire number error.
                if (string.IsNullOrEmpty(resultCheckBigFire))
                    resultCheckBigFire = ErrorMessage;

                if (!string.IsNullOrEmpty(resultCheckBigFire))
                {
                    ErrorMessage = resultCheckBigFire;
                    var badDyn = this.FiresData.DataFires.LastDinamika;
                    // Moving focus to the last dynamics record touches UI elements, so the call
                    // goes through the control's Dispatcher.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        SetFocusDynamics(badDyn);
                    }));
                    return false;
                }

                // A big-fire number of 0 is stored as null, which treats zero as "no number".
                if (srcFire.nNumberKrup == 0) srcFire.nNumberKrup = null;

                // The same timestamp goes to the entity and to the view data, so both show one
                // edit date.
                srcFire.dEdit = DateTime.Now;
                this.FiresData.EditDate = srcFire.dEdit;

                // Логика  - если после начала тушения есть динамика с заполненой техникой или людьми - запоняется переменная ttush.

                var dn = this.srcFire.Dinamika.OrderBy(p => p.tDateTime).ToList();
                // sh stays true only until the first dynamics record with people or technic is
                // examined. After that the loop does nothing more, so in effect only the earliest
                // working record matters.
                bool sh = true;
                for (int i = 0; i < dn.Count; i++)
                {
                    // A record is skipped only when it has neither people nor technic rows.
                    if (dn[i].PeopleWork.Count() == 0)
                        if (dn[i].TechnicWork.Count() == 0)
                            continue;
                    // If no start-of-firefighting time is set yet, the time of the earliest
                    // working record becomes that time. For example, the earliest record with
                    // crews at 14.07 09:30 sets tTush to 14.07 09:30.
                    if (!this.srcFire.tTush.HasValue)
                    {
                        this.srcFire.tTush = dn[i].tDateTime;
                        break;
                    }
                    // Only the dates are compared, not the times. If tTush is 13.07 and the
                    // earliest working record is 14.07, the user sees a notice, but the save still
                    // continues.
                    if (sh)
                        if (dn[i].tDateTime.Date != this.srcFire.tTush.Value.Date)
                        {
                            MessageBox.Show("Дата самой ранней динамики с работающими людьми или техникой не соответствует дате начала тушения. Проверьте дату начала тушения в карточке пожара.", "Уведомление...", MessageBoxButton.OK, MessageBoxImage.Information);
                            break;
                        }
                    sh = false;
                }

                var ListOfAllDinamaica = this.srcFire.Dinamika.OrderBy(p => p.tDateTime).ToList();
                var errors = new List<Tuple<DateTime, string, string, string>>();
                var errorsNull = new List<Tuple<DateTime, string, string, string>>();
                foreach (var d in ListOfAllDinamaica)
                {
                    foreach (var dd in srcFire.Dinamika.Where(p => p.tDateTime <= d.tDateTime).ToList())
                    {
                        if (d.PeopleWork != null)
                            foreach (var pw in d.PeopleWork)
                            {
                                // A people row whose type is Guid.Empty stops the save with a
                                // message before anything is written.
                                if (pw.PeopleTypeId == System.Guid.Empty)
                                {
                                    ErrorMessage = "Пустое значение в поле \"Тип\" группы \"Люди\".";
                                    return false;
                                }
                            }

                        if (d.TechnicWork != null)
                            foreach (var tw in d.TechnicWork)
                            {
                                // The technic rows get the same empty-type check, with their own
                                // message.
                                if (tw.TechnicTypeId == System.Guid.Empty)
                                {
                                    ErrorMessage = "Пустое значение в поле \"Тип\" группы \"Техника\".";
                                    return false;
                                }
                            }
                    }


                }

                // The user may cancel here if key fields changed; cancelling returns false and
                // leaves ErrorMessage empty.
                if (!CheckSaveWarnings(this.GetContext())) return false;
                // The id is read first and then written back, so the loaded Okatok reference is
                // dropped while the foreign key value is kept for the save.
                var okatokid = srcFire.OkatokId;
                srcFire.Okatok = null;
                srcFire.OkatokId = okatokid;
                this.ObjectProvider.SaveObject(srcFire);

                // After the save, every quarter, people and technic row and every dynamics record
                // is marked unchanged. The fire itself is marked last.
                foreach (var dyn in this.srcFire.Dinamika)
                {
                    if (dyn.DinamikaKvartal != null)
                        foreach (var item in dyn.DinamikaKvartal)
                        {

                            item.MarkAsUnchanged();
                        }
                    if (dyn.PeopleWork != null)
                        foreach (var item in dyn.PeopleWork)
                        {

                            item.MarkAsUnchanged();
                        }
                    if (dyn.TechnicWork != null)
                        foreach (var item in dyn.TechnicWork)
                        {

                            item.MarkAsUnchanged();
                        }
                    dyn.MarkAsUnchanged();
                }
                this.srcFire.MarkAsUnchanged();
                // The fire log is saved only when needSaveFiresLog is set, and only after the fire
                // has been saved.
                if (needSaveFiresLog)
                {
                    this.ObjectProvider.SaveObject(flog);
                }
                // The previous big-fire number is kept in the original values under a fixed key.
                // It is added only once, because Add would throw on a duplicate key.
                if (!srcFire.ChangeTracker.OriginalValues.ContainsKey("numberKrupOld"))
                {
                    this.srcFire.ChangeTracker.OriginalValues.Add("numberKrupOld", numberKrupOld);
                }

                // The notification says Added for a new fire and Modified otherwise.
                context.Notify(new Torsalin.Common.Querying.EntityStateEntry(srcFire,
                    this.IsNewFire ? EntityState.Added : EntityState.Modified, null));

                // Кнопка сохранить - сохраняет данные на вкладках.

                isNaletSaved = true;

                // HasChanges is read on the UI thread through the Dispatcher. The save result of
                // this control decides the final return value.
                if (this.Dispatcher.Invoke(new Func<bool>(() => { return naletVSControl.HasChanges; })))
                {
                    isNaletSaved = naletVSControl.Save();
                }
                // The result of this control's save is not used, so it cannot make the method
                // return false.
                if (this.Dispatcher.Invoke(new Func<bool>(() => { return culpritFireControl.HasChanges; })))
                {
                    culpritFireControl.Save();
                }



                this.FiresData.SearchWtb = string.Empty;

                // Reloading comes after the tab saves, so the reloaded card includes their data.
                // ReloadFireData handles its own errors, so they never reach the handlers below.
                this.AfterSave();
                UpdateToolsVisibility();
                ReloadFireData();
            }

            catch (UIException ex)
            {
                // UIException carries a message meant for the user, and it is shown as is.
                ErrorMessage = ex.UIMessage;
                return false;
            }
            catch (Exception ex)
            {
                // Any other exception gives the user a general message, and the full exception
                // text goes to the log.
                ErrorMessage = "Ошибка при сохранении объекта. Подробности для программиста в логе.";
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error($"При сохранении объекта произошла ошибка: {ex}", true);
                return false;
            }
            // At this point the fire is already saved and reloaded, but a failed save of the
            // embedded control still turns the result into false.
            if (!isNaletSaved)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Возвращенные сообщения об ошибках при попытке сохранить объект
        /// </summary>
        /// <param name="clientContext"></param>
        /// <returns></returns>
        private bool CheckSaveWarnings(IClientContext clientContext)
        {
            Dictionary<string, List<string>> allMessages = new Dictionary<string, List<string>>();
            // The stored copy of the fire is loaded with its dynamics and their quarter, people
            // and technic rows, so they can be compared with the edited copy.
            var templ_old = clientContext.GetList<Fires>(q => q.Include("Dinamika")
                                                              .Include("Dinamika.DinamikaKvartal")
                                                              .Include("Dinamika.PeopleWork")
                                                              .Include("Dinamika.TechnicWork")
                                                              .Where(x => x.id == srcFire.id)).FirstOrDefault();
            // A fire with no stored copy, such as a new one, has nothing to compare, so the method
            // returns true without asking.
            if (templ_old != null)
            {
                List<string> templ_old_diff = new List<string>();
                // At fire level, a change is reported in the forestry fire number, year, forestry
                // or ownership. Each group of changes becomes one list under one message key.
                if (templ_old.nNumberLes != srcFire.nNumberLes) templ_old_diff.Add("Номер пожара по лесничеству");
                if (templ_old.nYear != srcFire.nYear) templ_old_diff.Add("Год");
                if (templ_old.LeshozId != srcFire.LeshozId) templ_old_diff.Add("Лесничество");
                if (templ_old.pri_kpri != srcFire.pri_kpri) templ_old_diff.Add("Принадлежность");
                if (templ_old_diff.Count > 0 && !allMessages.ContainsKey("Пожар")) allMessages.Add("Пожар", templ_old_diff);

                if (templ_old.Dinamika != null && srcFire.Dinamika != null)
                {
                    foreach (Dinamika dinamic in srcFire.Dinamika)
                    {
                        // Rows are matched by id. Records that exist only in the edited copy have
                        // no match and are not compared.
                        Dinamika dn = templ_old.Dinamika.FirstOrDefault(x => x.id == dinamic.id);
                        if (dn != null)
                        {
                            List<string> templ_new_diff = new List<string>();
                            if (dinamic.tDateTime != dn.tDateTime)
                                if (!templ_new_diff.Contains("Время")) templ_new_diff.Add("Время");
                            // Keys contain only the date of a dynamics record. If two records fall
                            // on the same day, only the first record's changes get into the
                            // dictionary.
                            string key_messag = $"Динамика({dinamic.tDateTime.ToString("dd.MM.yy")})";
                            if (templ_new_diff.Count > 0 && !allMessages.ContainsKey(key_messag)) allMessages.Add(key_messag, templ_new_diff);

                            if (dn.DinamikaKvartal != null && dinamic.DinamikaKvartal != null)
                            {
                                foreach (var dk in dinamic.DinamikaKvartal)
                                {
                                    // A quarter row counts as changed when its tract, quarter or
                                    // compartment differs from the stored row.
                                    var dkn = dn.DinamikaKvartal.FirstOrDefault(x => x.DinamikaKvartalId == dk.DinamikaKvartalId);
                                    if (dkn != null)
                                    {
                                        List<string> temp_kv_diff = new List<string>();
                                        if (dk.LeshozPartId != dkn.LeshozPartId)
                                            if (!temp_kv_diff.Contains("Урочище")) temp_kv_diff.Add("Урочище");
                                        if (dk.Kvartal != dkn.Kvartal)
                                            if (!temp_kv_diff.Contains("Квартал")) temp_kv_diff.Add("Квартал");
                                        if (dk.Vydel != dkn.Vydel)
                                            if (!temp_kv_diff.Contains("Выдел")) temp_kv_diff.Add("Выдел");
                                        string key = $"Квартал/Выдел для динамики({dinamic.tDateTime.ToString("dd.MM.yy")})";
                                        if (temp_kv_diff.Count > 0 && !allMessages.ContainsKey(key)) allMessages.Add(key, temp_kv_diff);
                                    }
                                }
                            }
                            if (dn.PeopleWork != null && dinamic.PeopleWork != null)
                            {
                                foreach (var pw in dinamic.PeopleWork)
                                {
                                    // A people row counts as changed when its type or
                                    // fire-fighting formation differs.
                                    var pwn = dn.PeopleWork.FirstOrDefault(x => x.PeopleWorkId == pw.PeopleWorkId);
                                    if (pwn != null)
                                    {
                                        List<string> temp_pw_diff = new List<string>();
                                        if (pw.PeopleTypeId != pwn.PeopleTypeId)
                                            if (!temp_pw_diff.Contains("Тип")) temp_pw_diff.Add("Тип");
                                        if (pw.FireFightingFormationId != pwn.FireFightingFormationId)
                                            if (!temp_pw_diff.Contains("Лесопож. форм.")) temp_pw_diff.Add("Лесопож. форм.");
                                        string key = $"Люди для динамики({dinamic.tDateTime.ToString("dd.MM.yy")})";
                                        if (temp_pw_diff.Count > 0 && !allMessages.ContainsKey(key)) allMessages.Add(key, temp_pw_diff);
                                    }
                                }
                            }
                            if (dn.TechnicWork != null && dinamic.TechnicWork != null)
                            {
                                foreach (var tw in dinamic.TechnicWork)
                                {
                                    // A technic row counts as changed when its type, unit or
                                    // fire-fighting formation differs.
                                    var twn = dn.TechnicWork.FirstOrDefault(x => x.TechnicWorkId == tw.TechnicWorkId);
                                    if (twn != null)
                                    {
                                        List<string> temp_tw_diff = new List<string>();
                                        if (tw.TechnicTypeId != twn.TechnicTypeId)
                                            if (!temp_tw_diff.Contains("Тип")) temp_tw_diff.Add("Тип");
                                        if (tw.PeopleTypeId != twn.PeopleTypeId)
                                            if (!temp_tw_diff.Contains("Подразделение")) temp_tw_diff.Add("Подразделение");
                                        if (tw.FireFightingFormationId != twn.FireFightingFormationId)
                                            if (!temp_tw_diff.Contains("Лесопож. форм.")) temp_tw_diff.Add("Лесопож. форм.");
                                        string key = $"Техника для динамики({dinamic.tDateTime.ToString("dd.MM.yy")})";
                                        if (temp_tw_diff.Count > 0 && !allMessages.ContainsKey(key)) allMessages.Add(key, temp_tw_diff);
                                    }
                                }
                            }

                        }
                    }
                }
                var messege = "";
                if (allMessages.Count > 0)
                {
                    foreach (var m in allMessages)
                    {
                        messege += "Изменение ключевых полей (";
                        foreach (var z in m.Value) messege += z + ", ";
                        // Substring removes the last ", " from the list. For example, "(Год,
                        // Лесничество, " becomes "(Год, Лесничество".
                        messege = messege.Substring(0, messege.Length - 2);
                        messege += ") объекта \"" + m.Key + "\" может привести к сбою при синхронизации. ";
                    }
                    messege += " Продолжить?";
                    // Only a Yes answer lets the save go on; closing the box or pressing No
                    // returns false.
                    return MessageBox.Show(messege, "Внимание!", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes;
                }
                return true;
            }
            return true;
        }

        /// <summary>
        /// Перезагружает даные по пожару
        /// </summary>
        private void ReloadFireData()
        {
            // If a page already open for this fire is found, it is brought forward first.
            var page = RC.Get<Torsalin.GenUI.Interfaces.IUIPageManager>().Find(typeof(FireCard).FullName, srcFire);
            if (page != null)
            {
                page.Activate();
            }

            try
            {
                // No new page is created: the current instance is initialized again from the
                // stored fire by its id and then opened through the page manager.
                var newPage = this;
                newPage.Initialize(srcFire.id);
                newPage.PositionedOnActiveDinamic();
                RC.Get<Torsalin.GenUI.Interfaces.IUIPageManager>().Open(newPage, false);
            }
            catch (UIException ex)
            {
                // Errors during reload are shown in message boxes and not rethrown, so the caller
                // never sees them. Only unexpected exceptions are also written to the log.
                MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (TorsalinException ex)
            {
                MessageBox.Show(ex.Message, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
                MessageBox.Show("Ошибка при открытии карточки пожара. Подробности в логе.", "Ошибка", MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
        }
    }
}
