/*
 * Lists the fire-hazard objects of the ЛД system in a grid and lets the user open a fire card or a
 * ПОО card for the selected item, or draw the selection on a map. Both card commands read only the
 * first selected Pdo. The ПОО card is pre-filled from that item and tied to an ОКАТОК and ТЕР
 * record from the old database, first by coordinates and then by matching names. The context menu
 * is rebuilt whenever the "NeedGisMenuUpdate" event reaches Notify.
 */
using Priravo.Client.Interfaces;
using Priravo.Common.Brasario.Model;
using Priravo.Common.Model.Adjustments;
using Priravo.Controls.FireControls;
using Priravo.Controls.FireControls.Model;
using Priravo.Controls.GisControls;
using Priravo.Controls.BrasarioControls.Logic;
using Priravo.Controls.BrasarioFireHazardControls;
using Data.Gis.Model.GeoObject.Geometries;
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF.ModalMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using MessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;

namespace Priravo.Controls.BrasarioControls.ViewModel
{
    /// <summary>
    /// ViewModel для страницы "Леcной Дозор -> ПОО" системы ЛД
    /// </summary>
    public class BrasarioPdosViewModel : XceedGridViewModelBase<YasenOldEntities>, IEventSubscriber
    {
        #region Commands

        /// <summary>
        /// Команда на открытие карточки пожара
        /// </summary>
        private RelayCommand createFireCardCommand;
        /// <summary>
        /// Created once on first access and cached in the field. It can run only while at least one
        /// item is selected (CreateCardCanExecute).
        /// </summary>
        public RelayCommand CreateFireCardCommand
        {
            get
            {
                return this.createFireCardCommand ??
                    (this.createFireCardCommand = new RelayCommand(CreateFireCard, CreateCardCanExecute));
            }
        }

        /// <summary>
        /// Команда на создание карточки ПОО
        /// </summary>
        private RelayCommand createFireHazardCardCommand;
        /// <summary>
        /// Created lazily in the same way and shares the same can-execute rule as the fire card
        /// command.
        /// </summary>
        public RelayCommand CreateFireHazardCardCommand
        {
            get
            {
                return this.createFireHazardCardCommand ??
                    (this.createFireHazardCardCommand = new RelayCommand(CreateFireHazardCard, CreateCardCanExecute));
            }
        }

        /// <summary>
        /// Привязанные элементы контекстного меню.
        /// </summary>
        public ObservableCollection<MenuItem> ShowMenuItems
        {
            get
            {
                // A new menu is built on every read, so raising the "ShowMenuItems" change in
                // Notify makes bindings pick up a fresh menu.
                return RC.Get<GisMenuCreator>().CreateGisMenu(true);
            }
        }

        #endregion

        private ObservableCollection<Pdo> brasarioPdos;
        /// <summary>
        /// ПОО системы ЛД
        /// </summary>
        public ObservableCollection<Pdo> BrasarioPdos
        {
            get { return this.brasarioPdos; }
            set 
            { 
                // The new collection is stored as given and the change is raised, so bound views
                // switch to the replacement collection.
                this.brasarioPdos = value;
                RaisePropertyChanged("BrasarioPdos");
            }
        }

        /// <summary>
        /// Refilled from IAdjustmentSaver before each ПОО card is created, so the unconfirmed-ПОО
        /// check reads the current value.
        /// </summary>
        private BrasarioAdjustmentModel brasarioAdjustment;

        public BrasarioPdosViewModel() : base()
        {
            this.brasarioPdos = new ObservableCollection<Pdo>();
            // The wait container is shown on construction and is not hidden automatically, so
            // something outside this class has to hide it.
            this.WaitContainerVisibility = Visibility.Visible;
            this.AutoHideWaitContainer = false;
            // Подписчик на изменение объектов ГИС
            RC.Get<IEventDispatcher>().Subscribe("NeedGisMenuUpdate", this);
            this.brasarioAdjustment = new BrasarioAdjustmentModel();
        }

        /// <summary>
        /// Selected items of any type count, so the command can be enabled even when no Pdo is
        /// selected; the handlers then return silently.
        /// </summary>
        private bool CreateCardCanExecute()
        {
            return this.SelectedItems != null && this.SelectedItems.Count > 0;
        }

        /// <summary>
        /// Открытие карточки пожара
        /// </summary>
        private void CreateFireCard()
        {
            try
            {
                if (this.SelectedItems == null) return;
                // Only the first Pdo in the selection is used, and any others are ignored.
                Pdo pdo = this.SelectedItems.OfType<Pdo>().ToList().FirstOrDefault();
                if (pdo == null) return;
                // Only the coordinates and a fixed note are carried over into the new fire record.
                Fires fire = new Fires
                {
                    nShirota = pdo.Latitude,
                    nDolgota = pdo.Longitude,
                    cPrim = "Пожароопасный объект \"Лесного дозора\""
                };

                FireCard card = new FireCard();
                card.Initialize(fire);
                RC.Get<IUIPageManager>().Open(card, false);                
            }
            catch (UIException uiEx)
            {
                // A UIException already carries a user-facing message, so it is shown as is
                // without logging; any other exception is logged and a generic message is shown.
                MessageBox.Show(uiEx.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex);
                MessageBox.Show("Ошибка при открытии карточки пожара. Подробности в логе.", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Открытие карточки ПОО
        /// </summary>
        private void CreateFireHazardCard()
        {
            try
            {
                if (this.SelectedItems == null) return;
                // Settings are refilled on every call so the unconfirmed check below uses the
                // current value from Settings->Brasario rather than the one read in the
                // constructor.
                if (RC.Get<IAdjustmentSaver>() != null)
                    RC.Get<IAdjustmentSaver>().Fill(this.brasarioAdjustment);
                Pdo pdo = this.SelectedItems.OfType<Pdo>().ToList().FirstOrDefault();
                if (pdo == null) return;
                // The type is compared in lower case, so "Confirmed" and "CONFIRMED" both pass.
                // Any other type is blocked unless the setting allows unconfirmed ПОО, and then a
                // warning is shown and no card opens.
                if (pdo.Type.ToLower() != "confirmed" && !this.brasarioAdjustment.IsAllowUnconfirmedPoo)
                {
                    MessageBox.Show("Невозможно создать карточку ПОО в системе Ясень-2 из неподтвержденного ПОО " +
                        "системы ЛД, если запрещено получение неподтвержденных ПОО ЛД. " +
                        "Если хотите включить настройку перейдите Настройки->Лесной Дозор.",
                        "Внимание", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                // Only the first media item is used. With no media, the null-conditional reads
                // below leave all three URLs null.
                MediaInfo media = (pdo.Media != null && pdo.Media.Count() > 0) ? pdo.Media.ToList()[0] : null;
                FireHazard fireHazard = new FireHazard
                {
                    ExternalId = pdo.Name,
                    CreationDate = pdo.CreationDate,
                    Latitude = pdo.Latitude,
                    Longitude = pdo.Longitude,
                    SmallImageUrl = media?.ThumbnailUrl,
                    ImageUrl = media?.PreviewImageUrl,
                    VideoUrl = media?.Url,
                    Description = "Пожароопасный объект \"Лесного дозора\"",
                    IsImported = true
                };

                // Поиск ребра ОКАТОК в котором находится ПОО
                var clContext = RC.GetContext<YasenOldEntities>();
                if (clContext != null)
                {
                    var dataForFire = new DataForFire();
                    // Candidates are limited to ОКАТОК rows that have both coordinates and lie
                    // within 5 of the point in latitude and in longitude. For a latitude of 55.3,
                    // rows with latitudes from 50.3 to 60.3 qualify. The exact choice is then left
                    // to CalculationCodeOkatok.
                    dataForFire.DataOkatok =
                        clContext.GetList<Okatok>(q => q.Where(x => x.lon.HasValue && x.lat.HasValue &&
                            Math.Abs(x.lat.Value - (decimal)pdo.Latitude) <= 5 &&
                            Math.Abs(x.lon.Value - (decimal)pdo.Longitude) <= 5)).ToList();
                    var okatok = FireStaticInfoControl2.CalculationCodeOkatok(pdo.Latitude, pdo.Longitude, dataForFire);
                    if (okatok != null)
                        fireHazard.OkatokId = okatok.OkatokId;

                    // The overload that takes an Okatok returns false only when okatok is null, so
                    // the name-based fallback runs only when the coordinate search found nothing.
                    if (!SetFireHazardOkatokTer(clContext, fireHazard, okatok)) // население + ОКАТОК
                    {
                        // Если не удалось сделать привязку через калькуль который ищет координаты внутри
                        // полигонов ОКАТОК, то пробуем новый метод через сопоставление имени объекта ОКАТОК и имени
                        // населенного пункта из местоположения ПОО ЛД. 
                        var names = pdo.Name.Split(' ');
                        var names2 = pdo.RegionObjectView.Name.Split(' ');
                        // Both names need at least three words; otherwise no binding is attempted
                        // and the card opens without ОКАТОК and ТЕР.
                        if (names.Length > 2 && names2.Length > 2)
                        {
                            var nameNp = names[2];
                            var nameNpDistrict = names2[2].Split('/')[0];
                            FindTerByOkatokNames(clContext, fireHazard, nameNp, nameNpDistrict);
                        }
                    }
                }

                // If the page manager returns an already open ПОО card for this type and object,
                // that card is activated instead of opening a second one.
                var page = RC.Get<IUIPageManager>().Find(typeof(FireHazardCard).FullName, fireHazard);
                if (page != null)
                {
                    page.Activate();
                }
                else
                {
                    FireHazardCard label = new FireHazardCard();
                    // Insert mode opens the card for creating a new record from the pre-filled
                    // object.
                    label.Initialize(new Tuple<FireHazard, CardEditMode>(fireHazard, CardEditMode.Insert));
                    RC.Get<IUIPageManager>().Open(label, false);
                }
            }
            catch (UIException uiEx)
            {
                MessageBox.Show(uiEx.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex);
                MessageBox.Show("Ошибка при открытии карточки пожароопасного объекта. Подробности в логе.", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Поиск ребра ОКАТОК.ТЕР по названиями населенного пункта и района
        /// </summary>
        private bool FindTerByOkatokNames(IClientContext context, FireHazard fireHazard, string nameNp, string nameNpDistrict)
        {
            // Two substring searches are run, one for the settlement name and one for the district
            // name, each on the trimmed value.
            var okatokList = context.GetList<Okatok>(q => q.Where(x => x.name.Contains(nameNp.Trim()))).ToList();
            var okatokList2 = context.GetList<Okatok>(q => q.Where(x => x.name.Contains(nameNpDistrict.Trim()))).ToList();
            if (okatokList.Count > 0 && okatokList2.Count > 0)
            {
                // The first settlement match that shares a TerCode with any district match is
                // taken. For example, if settlement rows have TerCodes 10 and 20 and district rows
                // have 20, the row with 20 is taken.
                var okatok = okatokList.FirstOrDefault(o => okatokList2.Any(x => x.TerCode == o.TerCode));
                if (okatok != null)
                {
                    // The ТЕР lookup uses the year of the creation date, so CreationDate must have
                    // a value. If no ТЕР row is found, Ter is set to null but the method still
                    // returns true.
                    var ter = context.GetList<Ter>(q => q.Where(x => x.ter1 == okatok.TerCode &&
                        x.Year == fireHazard.CreationDate.Value.Year)).FirstOrDefault();
                    fireHazard.Okatok = okatok;
                    fireHazard.Ter = ter;
                    return true;
                }                    
            }
            return false;
        }

        /// <summary>
        /// Поиск объекта ОКАТОК по имени.
        /// </summary>
        private Okatok FindOkatokByName(IClientContext context, string name)
        {
            // Returns the first ОКАТОК whose name contains the trimmed text, or null if none does.
            return context.GetList<Okatok>(q => q.Where(x => x.name.Contains(name.Trim()))).FirstOrDefault();
        }

        /// <summary>
        /// Привязка к ТЕР + ОКАТОК для объекта ПОО
        /// </summary>
        private bool SetFireHazardOkatokTer(IClientContext clContext, FireHazard fireHazard, string okatokName)
        {
            var okatok = this.FindOkatokByName(clContext, okatokName);
            return this.SetFireHazardOkatokTer(clContext, fireHazard, okatok);
        }

        /// <summary>
        /// Привязка к ТЕР + ОКАТОК для объекта ПОО
        /// </summary>
        private bool SetFireHazardOkatokTer(IClientContext clContext, FireHazard fireHazard, Okatok okatok)
        {
            // A null okatok leaves fireHazard unchanged and returns false, and callers use that to
            // decide on a fallback.
            if (okatok != null)
            {
                // The ТЕР row is looked up by TerCode and the creation year, as in
                // FindTerByOkatokNames, and may also be null.
                var ter = clContext.GetList<Ter>(q => q.Where(x => x.ter1 == okatok.TerCode &&
                    x.Year == fireHazard.CreationDate.Value.Year)).FirstOrDefault();
                fireHazard.Okatok = okatok;
                fireHazard.Ter = ter;
                return true;
            }
            return false;
        }

        protected override void RefreshInternal()
        {
            // Refresh only asks the listener to update the ПОО list; the BrasarioPdos collection
            // is not filled here.
            RC.Get<BrasarioClientListner>().UpdatePdos();
        }

        protected override void ShowOnMapInternal(object obj)
        {
            try
            {
                if (this.SelectedItems == null) return;
                // Unlike the card commands, every selected Pdo is drawn.
                List<Pdo> pdos = this.SelectedItems.OfType<Pdo>().ToList();
                if (!pdos.Any()) return;

                var webMap = this.GetWebMapAsDefaultController(obj);
                IMapDrawer drawer = RC.Get<IMapDrawer>();

                BoundingBox boundingFeatures = BoundingBox.Empty;
                // The drawer returns the bounds of what it drew. An empty box means nothing was
                // drawn, so no centering is done.
                boundingFeatures = drawer.DrawBrasarioPdo(webMap, pdos);

                if (boundingFeatures != BoundingBox.Empty)
                    webMap.CenteringToObject(boundingFeatures);

                // Если режим MapX, иначе центрирование происходит в методе Update
                if (webMap.MapType == Data.Gis.Model.MapController.MapControllerType.MapX)
                    webMap.Refresh();
            }
            catch (UIException uiEx)
            {
                // Here a UIException is logged as well as shown, unlike in the card handlers.
                RC.Get<ILog>().Error(uiEx);
                MessageBox.Show(uiEx.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex);
                MessageBox.Show("При отображении произошла ошибка. Подробности для программиста в логе.",
                    "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #region Implementation of IEventSubscriber

        public void Notify(string eventType, object args)
        {
            // Other event types are ignored. This one only makes bindings re-read ShowMenuItems,
            // which then builds a new menu.
            if (eventType == "NeedGisMenuUpdate")
                this.RaisePropertyChanged("ShowMenuItems");
        }
        #endregion
    }
}
