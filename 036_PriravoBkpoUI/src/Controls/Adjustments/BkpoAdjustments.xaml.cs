/*
 * Shows the on-board journal settings and keeps them in two-way sync with the
 * BortJournalAdjustmentModel taken from the stored branch adjustments. The constructor loads the
 * model once, copies its values into the controls and subscribes to its change notifications.
 * Slider and checkbox handlers write user changes back into the model, and each resulting
 * notification redraws the matching control. Two sliders stand in for groups of model fields: one
 * for the flight filter (MinFixDist, MaxFixSpeed, AutoStartSpeed) and one for sending frequency
 * (AutoSend, NaviSendCount). Save hands the same model instance back to the adjustment framework
 * under the branch-type key.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Priravo.Common.Model;
using Priravo.Common.Model.Adjustments;
using Torsalin.GenUI.Controls;
using System.ComponentModel;
using System.Windows.Media;
using Torsalin.UI.Adjustment;

namespace Priravo.Bkpo.UI.Controls.Adjustments
{
    /// <summary>
    /// Логика взаимодействия для BkpoAdjustments.xaml
    /// </summary>
    public partial class BkpoAdjustments : PersistablePageContent, IAdjustmentControl
    {
        /// <summary>
        /// Shared by every handler and by Save; it is null when the storage has no
        /// BortBallisticJournal branch.
        /// </summary>
        private BortJournalAdjustmentModel bjAdjustmentModel;

        public BkpoAdjustments()
        {
            InitializeComponent();
            // The branch is cast straight to BortJournalAdjustmentModel, so a branch of another
            // type would throw here instead of giving null.
            bjAdjustmentModel = (BortJournalAdjustmentModel)Dt.AdjustmentStorage.LoadAdjustment<PriravoBranch>().getAdjustmentBranch(PriravoBranchType.BortBallisticJournal);

            // With no model the whole grid is disabled and the constructor stops, so no control is
            // filled and no model subscription is made.
            if (bjAdjustmentModel == null)
            {
                mainGrid.IsEnabled = false;
                return;
            }

            // Subscribed before the controls are filled, so changes made elsewhere reach the UI
            // through BjAdjustmentModelPropertyChanged.
            bjAdjustmentModel.PropertyChanged += BjAdjustmentModelPropertyChanged;

            // The filter slider shows MinFixDist minus 100, and only when all three filter fields
            // are set: MinFixDist 350, MaxFixSpeed 60 and AutoStartSpeed 120 give 250, while any
            // zero gives 0.
            txtNavigationFilter.Text = string.Concat("Аппроксимация полета: ", this.GetSliderFilterValue(bjAdjustmentModel.MinFixDist, bjAdjustmentModel.MaxFixSpeed, bjAdjustmentModel.AutoStartSpeed).ToString("F0"));
            sliNavigationFilter.Value = this.GetSliderFilterValue(bjAdjustmentModel.MinFixDist, bjAdjustmentModel.MaxFixSpeed, bjAdjustmentModel.AutoStartSpeed);
            sliNavigationFilter.Minimum = 0;
            sliNavigationFilter.Maximum = 2000;
            // The slider starts disabled; ChkAutoStartChecked enables it only while auto start is
            // off.
            sliNavigationFilter.IsEnabled = false;

            chkAutoStart.IsChecked = bjAdjustmentModel.AutoStart;

            txtNavigationFrequency.Text = string.Concat("Частота отправки координат: ", this.GetSliderFrequencyValue(bjAdjustmentModel.AutoSend, bjAdjustmentModel.NaviSendCount).ToString("F0"));
            // The frequency slider shows NaviSendCount when AutoSend is on and 0 otherwise, so 0
            // on this slider means no automatic sending.
            sliNavigationFrequency.Value = this.GetSliderFrequencyValue(bjAdjustmentModel.AutoSend, bjAdjustmentModel.NaviSendCount);
            sliNavigationFrequency.Minimum = 0;
            sliNavigationFrequency.Maximum = 20;
            sliNavigationFrequency.IsEnabled = false;

            chkMagneticDecl.IsChecked = bjAdjustmentModel.UseMagneticDecl;
            txtMagneticDecl.Text = bjAdjustmentModel.MagneticDeclination.ToString();
            txtLandHeight.Text = bjAdjustmentModel.LandHeight.ToString("F0");
            txtRadiusToNextRoutePointSearch.Text = bjAdjustmentModel.RadiusToNextRoutePointSearch.ToString();
            txtAnglePointCapture.Text = bjAdjustmentModel.AnglePointCapture.ToString();
            txtDelayTimeToChangeNextRoutePoint.Text = bjAdjustmentModel.DelayTimeToChangeNextRoutePoint.ToString();
        }

        /// <summary>
        /// Property names are matched in lower case. Each filter or frequency field triggers a
        /// recompute from all of its group's fields, so the text and slider always show the
        /// combined value rather than the single field that changed.
        /// </summary>
        void BjAdjustmentModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // No case exists for MaxFixSpeed, so a change to that field alone does not redraw
                // the filter controls.
                case "minfixdist":
                    txtNavigationFilter.Text = string.Concat("Аппроксимация полета: ",
                                                             GetSliderFilterValue(bjAdjustmentModel.MinFixDist,
                                                                                  bjAdjustmentModel.MaxFixSpeed,
                                                                                  bjAdjustmentModel.AutoStartSpeed).
                                                                 ToString("F0"));
                    sliNavigationFilter.Value = GetSliderFilterValue(bjAdjustmentModel.MinFixDist,
                                                                     bjAdjustmentModel.MaxFixSpeed,
                                                                     bjAdjustmentModel.AutoStartSpeed);
                    break;
                case "autostartspeed":
                    txtNavigationFilter.Text = string.Concat("Аппроксимация полета: ",
                                                             GetSliderFilterValue(bjAdjustmentModel.MinFixDist,
                                                                                  bjAdjustmentModel.MaxFixSpeed,
                                                                                  bjAdjustmentModel.AutoStartSpeed).
                                                                 ToString("F0"));
                    sliNavigationFilter.Value = GetSliderFilterValue(bjAdjustmentModel.MinFixDist,
                                                                     bjAdjustmentModel.MaxFixSpeed,
                                                                     bjAdjustmentModel.AutoStartSpeed);
                    break;
                case "autosend":
                    txtNavigationFrequency.Text = string.Concat("Частота отправки координат: ",
                                                                GetSliderFrequencyValue(bjAdjustmentModel.AutoSend,
                                                                                        bjAdjustmentModel.
                                                                                            NaviSendCount)
                                                                    .ToString("F0"));
                    sliNavigationFrequency.Value = GetSliderFrequencyValue(bjAdjustmentModel.AutoSend,
                                                                           bjAdjustmentModel.NaviSendCount);
                    break;
                case "navisendcount":
                    txtNavigationFrequency.Text = string.Concat("Частота отправки координат: ",
                                                                GetSliderFrequencyValue(bjAdjustmentModel.AutoSend,
                                                                                        bjAdjustmentModel.
                                                                                            NaviSendCount)
                                                                    .ToString("F0"));
                    sliNavigationFrequency.Value = GetSliderFrequencyValue(bjAdjustmentModel.AutoSend,
                                                                           bjAdjustmentModel.NaviSendCount);
                    break;
                case "usemagneticdecl":
                    chkMagneticDecl.IsChecked = bjAdjustmentModel.UseMagneticDecl;
                    break;
                case "magneticdeclination":
                    txtMagneticDecl.Text = bjAdjustmentModel.MagneticDeclination.ToString();
                    break;
                case "autostart":
                    chkAutoStart.IsChecked = bjAdjustmentModel.AutoStart;
                    break;
                case "landheight":
                    txtLandHeight.Text = bjAdjustmentModel.LandHeight.ToString("F0");
                    break;
                case "radiustonextroutepointsearch":
                    txtRadiusToNextRoutePointSearch.Text = bjAdjustmentModel.RadiusToNextRoutePointSearch.ToString();
                    break;
                case "anglepointcapture":
                    txtAnglePointCapture.Text = bjAdjustmentModel.AnglePointCapture.ToString();
                    break;
                case "delaytimetochangenextroutepoint":
                    txtDelayTimeToChangeNextRoutePoint.Text = bjAdjustmentModel.DelayTimeToChangeNextRoutePoint.ToString();
                    break;
            }
        }

        /// <summary>
        /// Writes the checkbox state into the model and locks the filter slider while auto start is
        /// on; an indeterminate state counts as unchecked.
        /// </summary>
        private void ChkAutoStartChecked(object sender, RoutedEventArgs e)
        {

            var isChecked = (chkAutoStart.IsChecked == true);
            bjAdjustmentModel.AutoStart = isChecked;
            sliNavigationFilter.IsEnabled = !isChecked;
        }


        /// <summary>
        /// Slider value 5 sets AutoSend to true and NaviSendCount to 5 and shows "1/5". Value 0
        /// turns AutoSend off and shows the narrow-band text.
        /// </summary>
        private void SliNavigationFrequencyValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            var valueToInt = (int)sliNavigationFrequency.Value;

            txtNavigationFrequency.Text = valueToInt > 0
                                              ? string.Concat("Частота отправки координат: 1/", valueToInt)
                                              : "Частота отправки координат: узкополосная связь";
            bjAdjustmentModel.AutoSend = valueToInt > 0;

            // At 0 the previous NaviSendCount is kept, so moving the slider off 0 later restores a
            // count instead of leaving 0.
            if (valueToInt > 0)
                bjAdjustmentModel.NaviSendCount = valueToInt;
        }

        /// <summary>
        /// Slider value 250 sets MaxFixSpeed 60, AutoStartSpeed 120 and MinFixDist 350, which
        /// GetSliderFilterValue maps back to 250. Value 0 clears all three fields, and that maps
        /// back to 0.
        /// </summary>
        private void SliNavigationFilterValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            txtNavigationFilter.Text = string.Concat("Аппроксимация полета: ", sliNavigationFilter.Value.ToString("F0"));

            if ((int)sliNavigationFilter.Value == 0)
            {
                bjAdjustmentModel.MinFixDist = 0;
                bjAdjustmentModel.MaxFixSpeed = 0;
                // MinFixDist is cleared first here but set last in the else branch; the model
                // raises a notification for each assignment.
                bjAdjustmentModel.AutoStartSpeed = 0;
            }
            else
            {
                bjAdjustmentModel.MaxFixSpeed = 60;
                bjAdjustmentModel.AutoStartSpeed = 120;
                // MinFixDist is assigned after the other two, so the notification it raises
                // recomputes the slider from already-nonzero speeds and gives back the slider
                // value instead of 0.
                bjAdjustmentModel.MinFixDist = (int)sliNavigationFilter.Value + 100;
            }
        }

        #region Implementation of Torsalin.UI.Adjustment.IAdjustmentControl

      
        /// <summary>
        /// Returns the live model itself, not a copy, keyed by the BortBallisticJournal branch
        /// name; with no model loaded the entry's value is null.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, object> Save()
        {
            var res = new System.Collections.Generic.Dictionary<string, object>();
            res[PriravoBranchType.BortBallisticJournal.ToString()] = bjAdjustmentModel;
            return res;
        }

        /// <summary>
        /// Заговок - "Локальные настройки"
        /// </summary>
        public string Header
        {
            get
            {
                return "Локальные настройки";
            }
        }

        public ImageSource Source
        {
            get
            {
                return new EmbededImage { Name = "Settings" };
            }
        }

        /// <summary>
        /// Значение ползунка аппроксимации полета
        /// </summary>
        private double GetSliderFilterValue(int minfixdist, int maxfixspeed, int autostartspeed)
        {
            // This is the inverse of SliNavigationFilterValueChanged. A MinFixDist of 100 or less,
            // or a zero speed, counts as filter off.
            return minfixdist > 100 && maxfixspeed > 0 && autostartspeed > 0 ? minfixdist - 100 : 0;
        }

        private double GetSliderFrequencyValue(bool autoSend, int naviSendCount)
        {
            // A count of zero or less counts as "off" even when AutoSend is true.
            return autoSend && naviSendCount > 0 ? naviSendCount : 0;
        }

        public bool IsScrollable
        {
            get { return true; }
        }

        #endregion
    }
}
