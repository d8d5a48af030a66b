
/*
 * Validates a fire card before it is saved. It returns true only when every check passes;
 * otherwise it leaves a user-facing reason in ErrorMessage or in InteractiveErrorCollection. The
 * checks run in a fixed order and stop at the first failure. They cover entries already flagged as
 * wrong, then the fire year, then the uniqueness of the forestry, big-fire and a/o numbers through
 * the Fires object provider, and then progress-entry contents, fire-fighting formations, dates and
 * loss amounts. Tab and list selection go through Dispatcher.Invoke, while the zero-value prompts
 * call MessageBox directly and let the user carry on. Besides ErrorMessage, the method writes back
 * to srcFire, filling nYear and Leshoz when they are missing.
 */
using Data.Gis.Model;
using Data.Galretia.Model.Old;
using Torsalin.Common;

using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Interfaces;
using Torsalin.UI.Adjustment;
using Torsalin.UI.WPF;
using Torsalin.UI.WPF.Controls;

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;

using Priravo.Controls.FireControls.Model;
using Data.Linking.Model.Old;
using Priravo.Client;






using Priravo.Common;
using Priravo.Common.Linking.Model;
using Priravo.Common.ViewModel;










using Torsalin.Gis;





namespace Priravo.Controls.FireControls
{
    /// <summary>
    /// Interaction logic for FireCard.xaml
    /// </summary>
    public partial class FireCard : PersistablePageContent, IEntityMonitorSubscriber<AdjustmentNotification>, IEntityMonitorSubscriber<FireViewModel>, IEntityMonitorSubscriber<CulpritFire>
    {
        /// <summary>
        /// Returns false both for validation failures and when context is null or ObjectProvider is
        /// not an IObjectProvider&lt;Fires&gt;. Exceptions are rethrown, never turned into false.
        /// </summary>
        private bool ValidateSave(IClientContext context)
        {
            try
            {
                // Dispatcher.Invoke is synchronous, so this call finishes before wrongDynamics and
                // WrongStaticCollection are read below. ErrorMessage is cleared afterwards so that
                // earlier text does not survive a passing run.
                Dispatcher.Invoke(() => GetSaveAsAnalyticSpreadListForDinamik());
                ErrorMessage = "";

                if (wrongDynamics.Any() || fireCard.WrongStaticCollection.Any())
                {
                    // Static-field errors take priority over progress-entry errors. When both
                    // exist, only the static ones are reported in this pass.
                    if (fireCard.WrongStaticCollection.Any())
                    {
                        Dispatcher.Invoke(() => ctrListCommon.SelectedIndex = 0);
                        // Each static error is registered from its second and third tuple items.
                        // All of them are added at once, rather than stopping at the first.
                        fireCard.WrongStaticCollection.ToList().ForEach(x => InteractiveErrorCollection.AddError(x.Item2, x.Item3));
                    }
                    else if (wrongDynamics.Any())
                    {
                        // ошибка по динамике
                        foreach (var id in wrongDynamics.Select(x => x.Item1).ToList())
                        {
                            // Looks up the progress entry for each flagged id and checks every
                            // field in listCheckedFields against it. If the id is no longer in
                            // Dinamika, the entry passed on is null.
                            var badDyn = FiresData.DataFires.Dinamika.FirstOrDefault(x => x.id == id);

                            foreach (var dynamicField in listCheckedFields)
                            {
                                CheckDynamicFields(dynamicField.Item1, badDyn);
                            }
                        }

                        // Flattens the nested messages of every flagged entry and joins their
                        // Value texts into one message, one line each.
                        ErrorMessage = string.Join("\n", wrongDynamics.SelectMany(wd => wd.Item2).SelectMany(dd => dd.Item2).Select(gd => gd.Value));

                        if (wrongDynamics.Count > 0)
                        {
                            // Only the first flagged entry is selected. The list is switched to
                            // index 4 only when it is not already there, which avoids a needless
                            // selection change.
                            var bad = FiresData.DataFires.Dinamika.FirstOrDefault(x => x.id == wrongDynamics.First().Item1);
                            Dispatcher.Invoke(() =>
                            {
                                if (ctrListCommon.SelectedIndex != 4)
                                { ctrListCommon.SelectedIndex = 4; }

                                ListDynamics.SelectedItem = bad;
                            });
                        }
                    }

                    // Reaching this block with any wrong item always ends validation here, so none
                    // of the later checks run.
                    if (wrongDynamics.Any() || fireCard.WrongStaticCollection.Any())
                    {
                        return false;
                    }
                }

                var nYear = srcFire.nYear;

                // A year of 0 means it has not been entered. The year is then taken from the
                // earliest progress entry by tDateTime and stored back on srcFire, so both the
                // duplicate query and the saved record use it.
                if (nYear == 0)
                {
                    // Without progress entries the year cannot be taken, so an error is reported.
                    var firstDinamik = srcFire.Dinamika.OrderBy(x => x.tDateTime).FirstOrDefault();
                    if (firstDinamik == null)
                    {
                        ErrorMessage = "Не указан год пожара и отсутствуют записи динамики.";
                        return false;
                    }
                    srcFire.nYear = nYear = firstDinamik.tDateTime.Year;
                }

                if (context == null) return false;
                if (ObjectProvider is IObjectProvider<Fires> objectProvider)
                {
                    // A fire is a duplicate when another record has the same forestry number,
                    // year, LeshozId and pri_kpri.
                    IList<Fires> fireEntries = objectProvider.GetList(q => q.Where(x => x.nNumberLes == this.srcFire.nNumberLes && x.nYear == nYear && x.LeshozId == this.srcFire.LeshozId && x.pri_kpri == this.srcFire.pri_kpri));

                    if (fireEntries != null && fireEntries.Count > 0)
                    {
                        // A new fire fails on any match. An existing fire fails only when the
                        // first match is a different record. For example, editing fire A passes if
                        // the query returns [A] but fails if it returns [B, A].
                        if (IsNewFire || (!IsNewFire && fireEntries.First().id != srcFire.id))
                        {
                            ErrorMessage = "Пожар по этому лесничеству с таким номером уже существует";
                            return false;
                        }
                    }

                    // Applies when a forestry (Leshoz) is chosen but no district forestry (Lesvo)
                    // is. The Leshoz navigation is filled from DataLeshoz by id if it is missing.
                    if (srcFire.LesvoId == null && srcFire.LeshozId != null)
                    {
                        var dfF = this.DataContext as DataForFire;

                        if (dfF != null)
                        {
                            if (srcFire.Leshoz == null) srcFire.Leshoz = dfF.DataLeshoz.FirstOrDefault(x => x.LeshozId == srcFire.LeshozId);

                            // The district forestry becomes mandatory if DataLeshoz has any row
                            // with the same cod_leshoz and Prinad whose cod_lesvo is not "00".
                            if (dfF.DataLeshoz.Where(w => w.cod_leshoz == srcFire.Leshoz.cod_leshoz && w.cod_lesvo != "00" && w.Prinad == srcFire.Leshoz.Prinad).Any())
                            {
                                ErrorMessage = "Требуется указать участковое лесничество.";
                                return false;
                            }
                        }
                    }

                    if (srcFire.nNumberKrup.HasValue && srcFire.nNumberKrup > 0)
                    {
                        // The changed-number query runs when a previous big-fire number existed,
                        // or when there was none and automatic big-fire numbering is off. It also
                        // needs the number to differ from numberKrupOld.
                        if (numberKrupOld > 0 || (numberKrupOld == 0 && !autoBigFireNumber))
                        {
                            if (srcFire.nNumberKrup != numberKrupOld)
                            {
                                var objectProviderKrup = ObjectProvider as IObjectProvider<Fires>;
                                // Uniqueness of the big-fire number is scoped by currentYear,
                                // territory codTer and pri_kpri, not by the forestry.
                                fireEntries = objectProviderKrup.GetList(q => q.Where(x => x.nNumberKrup == this.srcFire.nNumberKrup.Value && x.nYear == this.currentYear && x.Leshoz.Ter.ter1 == this.codTer && x.pri_kpri == this.srcFire.pri_kpri));

                                if (fireEntries != null && fireEntries.Count > 0)
                                {
                                    ErrorMessage = "Пожар с таким номером крупного пожара уже существует.";
                                    return false;
                                }
                            }
                        }

                        if (ObjectProvider is IObjectProvider<Fires> objectProvider1)
                        {
                            // Runs whenever a big-fire number is set, regardless of the
                            // changed-number branch above. Excluding the card's own id keeps a
                            // record from conflicting with itself when it is saved unchanged.
                            fireEntries = objectProvider1.GetList(q => q.Where(x => x.nNumberKrup == this.srcFire.nNumberKrup && x.nYear == this.currentYear && x.Leshoz.Ter.ter1 == this.codTer && x.pri_kpri == this.srcFire.pri_kpri && x.id != this.srcFire.id));

                            if (fireEntries != null && fireEntries.Count > 0)
                            {
                                ErrorMessage = "Пожар с таким номером крупного пожара, на данной принадлежности земель, уже существует.";
                                return false;
                            }
                        }
                    }
                    else if (this.IsBigFireBySquare() && this.priravoAssoc.IsCenter)
                    {
                        ErrorMessage = "Номер крупного пожара не задан.";
                        return false;
                    }

                    var numd = srcFire.nNumber;
                    if (numd != null && numd.Value > 0)
                    {
                        // Uses the same rule as the big-fire number. Here uniqueness is also
                        // scoped by AloId, and the check runs only when nNumber is positive and
                        // differs from numberAloOld.
                        if (numberAloOld > 0 || (numberAloOld == 0 && !autoAloNumber))
                        {
                            if (numd.Value != numberAloOld)
                            {
                                var objectProvider1 = ObjectProvider as IObjectProvider<Fires>;
                                fireEntries = objectProvider1.GetList(q => q.Where(x => x.nNumber == numd.Value && x.nYear == this.currentYear && x.Leshoz.Ter.ter1 == this.codTer && x.AloId == this.srcFire.AloId && x.pri_kpri == this.srcFire.pri_kpri));
                                if (fireEntries != null && fireEntries.Count > 0)
                                { ErrorMessage = "№ по а/о не уникален."; return false; }
                            }
                        }
                    }

                    // The latest progress entry by tDateTime decides whether the fire counts as
                    // still active.
                    var lastDinamik = srcFire.Dinamika.OrderByDescending(o => o.tDateTime).FirstOrDefault();

                    // A value in nKPOlik is rejected unless the latest entry's state name contains
                    // "ликвид", compared in lower case so the test ignores capitalisation.
                    if (lastDinamik != null && srcFire.nKPOlik != null && !lastDinamik.Pstate.name.ToLower().Contains("ликвид"))
                    {
                        ErrorMessage = "КПО ликвидации не может быть указан для действующего пожара.";
                        return false;
                    }

                    var dataForFire = this.DataContext as DataForFire;

                    // The people and equipment checks run only for a new or modified card, and
                    // only when fire-fighting formations are loaded.
                    if (isNewFire || this.IsDirty || IsDirtyDynamic || IsDirtyStatic)
                    {
                        if (dataForFire != null && dataForFire.srcFireFightingFormation.Count > 0)
                        {
                            // Guid.Empty stands for a type that was never selected in a people or
                            // equipment row.
                            if (srcFire.Dinamika.Any(x => x.PeopleWork.Any(y => y.PeopleTypeId == Guid.Empty)))
                            {
                                ErrorMessage = "Пустое значение в поле \"Тип\" группы \"Люди\".";
                                return false;
                            }
                            if (srcFire.Dinamika.Any(x => x.TechnicWork.Any(y => y.TechnicTypeId == Guid.Empty)))
                            {
                                ErrorMessage = "Пустое значение в поле \"Тип\" группы \"Техника\".";
                                return false;
                            }

                            // проверка указан ли ЛПФ для людей
                            if (srcFire.Dinamika.Any(x => x.PeopleWork.Any(y => (!y.FireFightingFormationId.HasValue) && FiresData.FFFToPeopleTypeList.Any(fffToPt => fffToPt.PeopleTypeId == y.PeopleTypeId))))
                            {
                                ErrorMessage = "Существуют записи о работе людей с незаданным ЛПФ.";
                                return false;
                            }

                            // проверка указан ли ЛПФ для техники
                            if (srcFire.Dinamika.Any(x => x.TechnicWork.Any(y => !y.FireFightingFormationId.HasValue)))
                            {
                                ErrorMessage = "Существуют записи о работе техники с незаданным ЛПФ.";
                                return false;
                            }
                        }
                    }


                    // Проверка на наличие записи с пустыми значениями в Динамике
                    foreach (var item in srcFire.Dinamika)
                    {
                        // A people row counts as empty when all six counters are null or 0.
                        if (item.PeopleWork != null)
                            if (item.PeopleWork.Any(a => a.Delivered.GetValueOrDefault() == 0 && a.DeliveredAir.GetValueOrDefault() == 0 && a.Working.GetValueOrDefault() == 0 && a.Required.GetValueOrDefault() == 0 && a.Planned.GetValueOrDefault() == 0 && a.Exported.GetValueOrDefault() == 0))
                            {

                                var tDateTime = item.tDateTime.ToString("dd.MM.yy HH:mm");

                                // Only the first empty row found prompts the user. Any answer
                                // other than No ends this loop, so later entries are not checked
                                // for people, but the equipment loop still runs.
                                var res = MessageBox.Show($"В динамике {tDateTime} есть запись по людям, в которой значения всех полей равны нулю. Продолжить сохранение?", "Внимание!", MessageBoxButton.YesNo, MessageBoxImage.Question);
                                if (res != MessageBoxResult.No)
                                {
                                    break;
                                }

                                // Answering No cancels the save with a message that names the
                                // entry's date.
                                ErrorMessage = $"В динамике {tDateTime} по людям значения всех полей равны 0.";
                                return false;
                            }
                    }

                    foreach (var item in srcFire.Dinamika)
                    {
                        // An equipment row counts as empty when Amount, Required and Planned are
                        // all null or 0. The prompt and cancel logic is the same as for people.
                        if (item.TechnicWork != null)
                            if (item.TechnicWork.Any(a => a.Amount.GetValueOrDefault() == 0 && a.Required.GetValueOrDefault() == 0 && a.Planned.GetValueOrDefault() == 0))
                            {

                                var tDateTime = item.tDateTime.ToString("dd.MM.yy HH:mm");

                                var res = MessageBox.Show($"В динамике {tDateTime} есть запись по технике, в которой значения всех полей равны нулю. Продолжить сохранение?", "Внимание!", MessageBoxButton.YesNo, MessageBoxImage.Question);
                                if (res != MessageBoxResult.No)
                                {
                                    break;
                                }

                                ErrorMessage = $"В динамике {tDateTime} по технике значения всех полей равны 0.";
                                return false;
                            }
                    }

                    //Проверка на введения значения в поля "Дата получения первого сообщения о пожаре" и "Начало тушения" 
                    //в случае если дата ликвидации проставлена, они должны быть меньше или равны дате последней записи

                    if (srcFire != null && srcFire.LastDinamika != null && srcFire.LastDinamika.Pstate != null && srcFire.LastDinamika.Pstate.kod == 7)
                    {
                        // The comparison is with a nullable date, so an empty tSoob or tTush
                        // yields false and passes the check.
                        if (srcFire.LastDinamika.tDateTime < srcFire.tSoob)
                        {
                            ErrorMessage = "Дата получения первого сообщения о пожаре не может быть больше Даты ликвидации.";
                            return false;
                        }

                        if (srcFire.LastDinamika.tDateTime < srcFire.tTush)
                        {
                            ErrorMessage = "Дата начало тушения не может быть больше Даты ликвидации.";
                            return false;
                        }
                    }



                    //Проверка поля объем древесины древесины  "Сгорело и повреждено лесной продукции, руб" что не было меньше, чем "в т.ч.: заготовленной древесины, руб"
                    if ((double?)srcFire.ProductsLossRub < (double?)srcFire.IncludingHarvestedWoodRub)
                    {
                        ErrorMessage = "Поле \"Сгорело и повреждено лесной продукции, руб\" должно быть больше или равно полю \"в т.ч.: заготовленной древесины, руб\" ";
                        return false;
                    }

                    // Reached only after every check above has passed.
                    return true;
                    }
                }

            catch (UIException ex)
            {
                throw;
            }

            catch (Exception ex)
            {
                throw ex;
            }

            // Reached only when ObjectProvider is not an IObjectProvider<Fires>, because the
            // provider-dependent checks cannot run.
            return false;
        }
    }
}
