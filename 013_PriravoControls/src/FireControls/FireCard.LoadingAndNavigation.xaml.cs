/*
 * Part of a fire card page that fills the card with a fire in one of three ways. `fromObject`
 * takes a fire object already held on the client, `NewFires` builds a blank fire, and `EditFires`
 * loads a fire by id. Each path sets up the source fire and its dynamics and then calls `SetData`
 * with the data context. A `UIException` becomes a message in `ErrorMessage`; any other exception
 * sets a generic message and is logged. The file also reacts to fire-monitor notifications by
 * reopening the card when the fire it shows arrives from an abonent, and it covers selecting a
 * dynamic by id and mouse-wheel scrolling.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Priravo.Common.Logic;

using Priravo.Common.Model;
using Priravo.Common.ViewModel;

using Priravo.Controls.FireControls.Model;
using Torsalin.Common;
using Torsalin.Common.Data;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.Adjustment;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;
using Data.Galretia.Model.Old;

namespace Priravo.Controls.FireControls
{
    /// <summary>
    /// Класс задачи карточки пожара
    /// </summary>
#pragma warning disable S3776
#pragma warning disable S6134
    public partial class FireCard : PersistablePageContent, IEntityMonitorSubscriber<AdjustmentNotification>,
        IEntityMonitorSubscriber<FireViewModel>, IEntityMonitorSubscriber<CulpritFire>
    {
        #region Поля и свойства

        /// <summary>
        /// Maps each code from 1 to 8 to a list of codes. Key 6 lists every code except 6, key 7
        /// lists only 6, and every other key lists all eight.
        /// </summary>
        private static readonly Dictionary<decimal, List<decimal>> StatesMatrix =
            new Dictionary<decimal, List<decimal>>
            {
                {
                    1,
                    new List<decimal>
                    {1, 2, 3, 4, 5, 6, 7, 8}
                },
                {
                    2,
                    new List<decimal>
                    {1, 2, 3, 4, 5, 6, 7, 8}
                },
                {
                    3,
                    new List<decimal>
                    {1, 2, 3, 4, 5, 6, 7, 8}
                },
                {
                    4,
                    new List<decimal>
                    {1, 2, 3, 4, 5, 6, 7, 8}
                },
                {
                    5,
                    new List<decimal>
                    {1, 2, 3, 4, 5, 6, 7, 8}
                },
                {
                    6,
                    new List<decimal>
                    {1, 2, 3, 4, 5, 7, 8}
                },
                {
                    7,
                    new List<decimal>
                    {6}
                },
                {
                    8,
                    new List<decimal>
                    {1, 2, 3, 4, 5, 6, 7, 8}
                }
            };

        /// <summary>
        /// Registered with a change callback, so setting this property also runs
        /// `OnIsCanceledDynamicChanged`.
        /// </summary>
        public static readonly DependencyProperty IsCanceledDynamicProperty =
            DependencyProperty.Register("IsCanceledDynamic", typeof(bool), typeof(FireCard),
                new PropertyMetadata(false, OnIsCanceledDynamicChanged));

        /// <summary>
        /// This and the other IsDirty properties below each register their own change callback, so
        /// toggling a dirty flag triggers card-side handling.
        /// </summary>
        public static readonly DependencyProperty IsDirtyStaticProperty = DependencyProperty.Register(
            "IsDirtyStatic", typeof(bool), typeof(FireCard), new PropertyMetadata(false, OnIsDirtyChanged));

        public static readonly DependencyProperty IsDirtyVSProperty = DependencyProperty.Register("IsDirtyVS",
            typeof(bool), typeof(FireCard), new PropertyMetadata(false, OnIsDirtyVSChanged));

        public static readonly DependencyProperty IsDirtyCulpritFireProperty = DependencyProperty.Register("IsDirtyCulpritFire",
            typeof(bool), typeof(FireCard), new PropertyMetadata(false, OnIsDirtyCulpritFireChanged));

        public static readonly DependencyProperty CanCancelDynamicProperty =
            DependencyProperty.Register("CanCancelDynamic", typeof(bool), typeof(FireCard),
                new PropertyMetadata(false));

        public static readonly DependencyProperty IsDirtyDynamicProperty = DependencyProperty.Register(
            "IsDirtyDynamic", typeof(bool), typeof(FireCard), new PropertyMetadata(false, OnIsDirtyDynamicChanged));

        public static readonly DependencyProperty PageTitleProperty = DependencyProperty.Register("PageTitle",
            typeof(string), typeof(FireCard), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Seven boolean flags follow, numbered 1 to 7, and each defaults to false.
        /// </summary>
        public static readonly DependencyProperty SumSquareError1Property = DependencyProperty.Register(
            "SumSquareError1", typeof(bool), typeof(FireCard), new PropertyMetadata(false));

        public static readonly DependencyProperty SumSquareError2Property = DependencyProperty.Register(
            "SumSquareError2", typeof(bool), typeof(FireCard), new PropertyMetadata(false));

        public static readonly DependencyProperty SumSquareError3Property = DependencyProperty.Register(
            "SumSquareError3", typeof(bool), typeof(FireCard), new PropertyMetadata(false));

        public static readonly DependencyProperty SumSquareError4Property = DependencyProperty.Register(
            "SumSquareError4", typeof(bool), typeof(FireCard), new PropertyMetadata(false));

        public static readonly DependencyProperty SumSquareError5Property = DependencyProperty.Register(
            "SumSquareError5", typeof(bool), typeof(FireCard), new PropertyMetadata(false));

        public static readonly DependencyProperty SumSquareError6Property = DependencyProperty.Register(
            "SumSquareError6", typeof(bool), typeof(FireCard), new PropertyMetadata(false));

        public static readonly DependencyProperty SumSquareError7Property = DependencyProperty.Register(
            "SumSquareError7", typeof(bool), typeof(FireCard), new PropertyMetadata(false));

        /// <summary>
        /// Defaults to true, unlike most flags here, so saving is allowed until something clears
        /// it.
        /// </summary>
        public static readonly DependencyProperty CanSaveProperty = DependencyProperty.Register("CanSave",
            typeof(bool), typeof(FireCard), new PropertyMetadata(true));

        public static readonly DependencyProperty SquareTreeViewProperty = DependencyProperty.Register(
            "SquareTreeView", typeof(bool), typeof(FireCard), new PropertyMetadata(true));

        #endregion

        #region Конструктор

        #endregion

        #region Приватные методы

        /// <summary>
        /// Загрузка пожара с клиентского объекта. Если пожар со справочником, то клиентский объект будет содержать кэш с
        /// объектами из базы
        /// </summary>
        /// <param name="fire">Клиентский пожар</param>
        private void fromObject(Fires fire)
        {
            // Fails at once on a null fire, before any card state such as the source flags is
            // touched.
            if (fire == null)
            {
                throw new ArgumentNullException("fire");
            }

            try
            {
                // A fire without `FiresId` is treated as coming from the map, and one with it as
                // coming from temporary fires. The second flag decides below whether
                // people/technic types and culprit data are checked.
                if (!fire.FiresId.HasValue)
                {
                    this.isFromMap = true;
                }
                else
                {
                    this.isFromTempFires = true;
                }


                this.SaveButtonToolTip = "Сохранить изменения во временных данных";

                // Forces the local number to be at least 1, so 0 or -5 becomes 1.
                if (fire.nNumberLes < 1)
                {
                    fire.nNumberLes = 1;
                }

                // Gives the client fire an id when it has none, so a dynamic added below can link
                // to it through `id_fires`.
                if (string.IsNullOrEmpty(fire.id))
                {
                    fire.id = cGuid.Guid();
                }

                // The context is obtained and checked before `srcFire` is replaced, so a failure
                // here leaves the previous fire in place.
                var context = this.GetContext();
                if (context == null)
                {
                    throw new TorsalinException("Не удалось получить контекст данных");
                }

                this.srcFire = fire;

                // Adds one dynamic stamped with the current time only when the collection exists
                // but is empty. A null collection is left as it is.
                if (this.srcFire.Dinamika != null && this.srcFire.Dinamika.Count == 0)
                {
                    var newDinamika = new Dinamika
                    {
                        id = cGuid.Guid(),
                        id_fires = fire.id,
                        tDateTime = DateTime.Now
                    };

                    this.srcFire.Dinamika.Add(newDinamika); // добавили ее к пожару
                }

                // `SetData` fills `FiresData`, which the Pstate lookup below reads, so it must run
                // before that loop.
                this.SetData(context);

                this.ReorderDynamics();

                // контроль коллекций свойства пожара - ПСиВТ ВПом-наземное
                if (this.isFromTempFires)
                {
                    // Only types for the fire's year and this card's territory code are kept.
                    // `Include("Ter")` loads the territory so that `Ter.ter1` can be compared.
                    var peopleTypes = context.GetList<PeopleType>(q => q.Include("Ter"))
                        .Where(q => q.Year == fire.nYear && q.Ter != null && q.Ter.ter1 == this.codTer).ToList();
                    var technicTypes = context.GetList<TechnicType>(q => q.Include("Ter"))
                        .Where(q => q.Year == fire.nYear && q.Ter != null && q.Ter.ter1 == this.codTer).ToList();
                    FireHelper.CheckFirePeopleTechnicType(fire, peopleTypes, technicTypes, true);

                    // Only the first culprit record is shown in the culprit control.
                    if (fire.CulpritFire != null && fire.CulpritFire.Any())
                    {
                        this.culpritFireControl.FillData(fire.CulpritFire.FirstOrDefault());
                    }
                }

                if (this.srcFire.Dinamika != null && this.FiresData.DataPstate != null)
                {
                    foreach (var dynamic in this.srcFire.Dinamika)
                    {
                        // A dynamic with code 0 gets the state whose code is 2. Others get the
                        // state matching their own code, and only if none is set yet.
                        if (dynamic.kod == 0)
                        {
                            if (this.FiresData != null)
                            {
                                dynamic.Pstate = this.FiresData.DataPstate.FirstOrDefault(x => x.kod == 2);
                            }
                        }
                        else if (dynamic.Pstate == null && this.FiresData != null)
                        {
                            dynamic.Pstate = this.FiresData.DataPstate.FirstOrDefault(x => x.kod == dynamic.kod);
                        }

                        // Each dynamic is checked against every field in `listCheckedFields`,
                        // using the first item of each tuple.
                        foreach (var chField in this.listCheckedFields)
                        {
                            this.CheckDynamicFields(chField.Item1, dynamic);
                        }
                    }
                }

                this.NaletModAddVSCommand = false;
            }
            catch (UIException e)
            {
                // UI errors are shown with their user message; other errors get a generic text and
                // are logged in full.
                this.ErrorMessage = $@"При отображении пожара произошла ошибка: {e.UIMessage}";
            }
            catch (Exception e)
            {
                this.ErrorMessage = "Непредвиденная ошибка. Подробности для программиста в логе";
                RC.Get<ILog>().Error(e, true);
            }
        }

        /// <summary>
        /// Lets the dynamics control ask the static part of the card to revalidate.
        /// </summary>
        private void NewDynamicsControl_OnNeedRevalidateStaticInfo(object sender, EventArgs e)
        {
            this.fireCard.Revalidate();
        }

        #endregion


        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Calls the cancel handler directly with default event arguments instead of changing
            // the `IsCanceledDynamic` property.
            this.OnIsCanceledDynamicChanged(new DependencyPropertyChangedEventArgs());
        }

        #region Открытие и создание пожара

        /// <summary>
        /// Задать начальные значения свойств пожара при создании
        /// </summary>
        public void NewFires()
        {
            try
            {
                // A brand-new fire starts with adding dynamics switched off; `EditFires` switches
                // it on.
                this.IsAddDynamicEnabled = false;
                this.IsNewFire = true;
                var context = this.GetContext();
                var firesID = cGuid.Guid();
                var dinamicaID = cGuid.Guid();
                var adjustment = new CoordinateFormatAdjustmentModel();
                // The adjustment saver fills the model so the system's current year can be read
                // and narrowed to `short` for the fire's year.
                RC.GetUnsafe<IAdjustmentSaver>().Fill(adjustment, null, null);
                this.currentYear = (short)adjustment.SystemCurrentYear;

                var firstDinamika = new Dinamika
                {
                    id = dinamicaID,
                    id_fires = firesID
                };
                var dateTime = DateTime.Now;
                // Cuts seconds and milliseconds from the timestamp, so 14:37:52.481 becomes
                // 14:37:00.000.
                dateTime = dateTime.AddSeconds(-dateTime.Second).AddMilliseconds(-dateTime.Millisecond);
                firstDinamika.tDateTime = dateTime;

                // Coordinates and azimuth start at 0 and `zon_kod` at -1. The collection
                // initializer adds the first dynamic to `Dinamika`.
                this.srcFire = new Fires
                {
                    id = firesID,
                    nShirota = 0,
                    nDolgota = 0,
                    nAzimut = 0,
                    zon_kod = -1,
                    nYear = this.currentYear,
                    Dinamika = {firstDinamika}
                };

                this.srcFire.nNumberLes = 1;
                // The first and last dynamic are the same object while the fire has only one.
                this.srcFire.FirstDinamika = firstDinamika;
                this.srcFire.LastDinamika = firstDinamika;

                this.SetData(context);

                // Done after `SetData` because `FiresData` is only filled there. State code 2 is
                // used, as for code-0 dynamics in `fromObject`.
                firstDinamika.Pstate = this.FiresData.DataPstate.FirstOrDefault(x => x.kod == 2);
                this.CheckNewDynamic(firstDinamika);
                // Marks the initial dynamic as edited and raises a change notification, since the
                // set is modified in place and bindings would not otherwise refresh.
                this.EditedDynamics.Add(firstDinamika.id);
                this.NotifyPropertyChanged(nameof(this.EditedDynamics));
            }
            catch (UIException e)
            {
                this.ErrorMessage = $@"При создании пожара произошла ошибка: {e.UIMessage}";
            }
            catch (Exception e)
            {
                this.ErrorMessage = "Непредвиденная ошибка. Подробности для программиста в логе";
                RC.Get<ILog>().Error(e, true);
            }
        }

        /// <summary>
        /// Задать данные существующего пожара, загружаемого по id.
        /// </summary>
        /// <param name="fireId">Индентификатор пожара.</param>
        public void EditFires(string fireId)
        {
            try
            {
                // Adding dynamics is allowed for an existing fire, unlike in `NewFires`.
                this.IsAddDynamicEnabled = true;
                var context = this.GetContext();
                this.IsNewFire = false;

                // The fire is looked up first so that `SetData` then binds the loaded fire with
                // the same context.
                this.GetFireById(context, fireId);
                this.SetData(context);
            }
            catch (UIException e1)
            {
                this.ErrorMessage = $@"Ошибка при открытии карточки пожаров: {e1.UIMessage}";
            }
            catch (Exception e)
            {
                this.ErrorMessage = "Непредвиденная ошибка. Подробности для программиста в логе";
                // Logs a message that embeds the exception text rather than the exception object
                // itself.
                RC.Get<ILog>().Error($@"Ошибка при открытии карточки пожара, {e}.", true);
            }
        }

        #endregion

        #region Вычисления

        /// <summary>
        /// Returns nothing and selects in place.
        /// </summary>
        public void SelectAppropriateDinamika(string dinId)
        {
            var dynamic = this.FiresData.DataFires.Dinamika.FirstOrDefault(x => x.id == dinId);
            // The index is taken in time order, which assumes `ListDynamics` shows dynamics sorted
            // by `tDateTime`. For dynamics at 10:00, 09:00 and 11:00, choosing the 10:00 one gives
            // index 1. An id that is not found gives -1 when no entry is null.
            int index = this.FiresData.DataFires.Dinamika.OrderBy(d => d.tDateTime).ToList().IndexOf(dynamic);
            this.ListDynamics.SelectedIndex = index;
        }

        #endregion


        private void CtrListCommon_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Scrolls the viewer by the raw wheel delta: with one notch up (Delta 120) at offset
            // 300, the new offset is 180.
            var scrollViewer = (ScrollViewer)sender;
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
            // Marking the preview event handled stops it from reaching inner controls, so only
            // this viewer scrolls.
            e.Handled = true;
        }

        #region IEntityMonitorSubscriber<FireViewModel> Members

        /// <summary>
        /// Монитор пожаров уведомил нас о каких-то событиях
        /// </summary>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<FireViewModel> entities)
        {
            // Only the first entity of a notification is examined; empty or null collections are
            // ignored.
            if (entities != null && entities.Count > 0)
            {
                var fvm = entities.First();
                // Reacts only when the notification concerns the fire shown on this card and that
                // fire was received from an abonent.
                if (this.FiresData != null && this.FiresData.DataFires != null &&
                    this.FiresData.DataFires.id == fvm.Fire.id && fvm.ReceivedFromAbonent)
                {
                    // The monitor may call from another thread, so the dialog and page changes are
                    // queued onto the UI dispatcher. This method returns before they run.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // The dialog offers only OK, so the refresh runs after the user
                            // dismisses it. The text shows the leshoz name and local number,
                            // followed by the global number in parentheses when one exists.
                            if (ModalMessageBox.Show(
                                    $"Принят пожар {this.FiresData.DataFires.Leshoz.name_lesh} №{this.FiresData.DataFires.nNumberLes}" +
                                    $@"{(this.FiresData.DataFires.nNumber.HasValue ? $"({this.FiresData.DataFires.nNumber})" : string.Empty)}. Карточка " +
                                    " данного пожара " +
                                    " будет обновлена.", "Уведомление", MessageBoxButton.OK, MessageBoxImage.Information) ==
                                MessageBoxResult.OK)
                            {
                                // A wait overlay is shown during the refresh and hidden again at
                                // the end.
                                this.WaitContainerVisibility = Visibility.Visible;
                                // A card opened from temporary fires is not reopened. Otherwise
                                // the page registered for this fire is closed and a fresh card is
                                // built by id, positioned on the active dynamic and opened.
                                if (!this.isFromTempFires)
                                {
                                    var page = RC.Get<IUIPageManager>().Find(typeof(FireCard).FullName,
                                        this.FiresData.DataFires);
                                    if (page != null)
                                    {
                                        page.Close(false);
                                        try
                                        {
                                            var form = new FireCard();
                                            form.Initialize(fvm.Fire.id);
                                            form.PositionedOnActiveDinamic();
                                            RC.Get<IUIPageManager>().Open(form, false);
                                        }
                                        catch (UIException ex)
                                        {
                                            // Errors while reopening are shown in standard message
                                            // boxes instead of `ErrorMessage`, because this card's
                                            // page has already been closed.
                                            MessageBox.Show($@"{ex.UIMessage}", "Ошибка", MessageBoxButton.OK,
                                                MessageBoxImage.Hand);
                                        }
                                        catch (TorsalinException ex)
                                        {
                                            MessageBox.Show($@"{ex.Message}", "Ошибка", MessageBoxButton.OK,
                                                MessageBoxImage.Hand);
                                        }
                                        catch (Exception ex)
                                        {
                                            RC.Get<ILog>().Error(ex, true);
                                            MessageBox.Show("Ошибка при открытии карточки пожара. Подробности в логе.",
                                                "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                                        }
                                    }
                                }

                                this.WaitContainerVisibility = Visibility.Collapsed;
                            }
                        })
                    );
                }
            }
        }

        #endregion
    }
#pragma warning restore S3776
#pragma warning restore S6134
}
