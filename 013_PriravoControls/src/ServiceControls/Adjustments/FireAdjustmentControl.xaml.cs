/*
 * Settings page for fire options, bound to a FireAdjustmentModel filled from the adjustment saver,
 * with a grid of last large-fire numbers taken from that model. The registered association's
 * branch settings drive three dependency properties. These decide whether part of the page is
 * visible and whether the automatic numbering options are enabled. Model changes mark the page
 * dirty. Save copies the grid rows back into the model, saves it, registers it through RC and
 * returns it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Priravo.Common.Logic;
using Priravo.Common.Model;
using Priravo.Common.Model.Adjustments;
using Torsalin.Common.Collections;
using Torsalin.ReferenceCollector;
using Torsalin.UI.Adjustment;

namespace Priravo.Controls.ServiceControls.Adjustments
{
    /// <summary>
    ///     Interaction logic for FireAdjustmentControl.xaml
    /// </summary>
    public partial class FireAdjustmentControl : IAdjustmentControl
    {
        /// <summary>
        /// Visible by default; the constructor sets it to Collapsed for the MSK branch type.
        /// </summary>
        public static readonly DependencyProperty VisibilityAdjustmentProperty =
            DependencyProperty.Register("VisibilityAdjustment", typeof(Visibility), typeof(FireAdjustmentControl), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Both auto-set flags default to true, and the constructor sets them to false for forestry
        /// associations.
        /// </summary>
        public static readonly DependencyProperty AutoSetOnAoNumberIsEnabledProperty =
            DependencyProperty.Register("AutoSetOnAoNumberIsEnabled", typeof(bool), typeof(FireAdjustmentControl), new PropertyMetadata(true));

        public static readonly DependencyProperty AutoSetOnKrupNumberIsEnabledProperty =
            DependencyProperty.Register("AutoSetOnKrupNumberIsEnabled", typeof(bool), typeof(FireAdjustmentControl), new PropertyMetadata(true));

        private FireAdjustmentModel fireAdjustmentModel;
        /// <summary>
        /// The grid rows come from this list, and Save reads them back into the model's dictionary.
        /// </summary>
        private List<LastBigFireNumber> lastBigNumbers;
        public Visibility VisibilityAdjustment {
            get { return (Visibility)GetValue(VisibilityAdjustmentProperty); }
            set { SetValue(VisibilityAdjustmentProperty, value); }
        }
        public bool AutoSetOnAoNumberIsEnabled {
            get { return (bool)GetValue(AutoSetOnAoNumberIsEnabledProperty); }
            set { SetValue(AutoSetOnAoNumberIsEnabledProperty, value); }
        }
        public bool AutoSetOnKrupNumberIsEnabled {
            get { return (bool)GetValue(AutoSetOnKrupNumberIsEnabledProperty); }
            set { SetValue(AutoSetOnKrupNumberIsEnabledProperty, value); }
        }

        public FireAdjustmentControl()
        {
            this.InitializeComponent();
            // The icon is resolved once at construction and kept in Source.
            this.Source = Torsalin.ReferenceCollector.RC.Get<Torsalin.GenUI.Interfaces.IUIImageResolver>().Resolve("logo.ico", 24);
            this.fireAdjustmentModel = new FireAdjustmentModel();
            // Fill is called without a null check, so an adjustment saver must be registered
            // before this page is built.
            Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Environment.IAdjustmentSaver>().Fill(this.fireAdjustmentModel);
            // The grid is bound to this list rather than directly to the model's
            // LastFireBigNumbers.
            this.lastBigNumbers = this.fireAdjustmentModel.GetLastBigNumbersWithUserCorrect();
            this.DataContext = this.fireAdjustmentModel;
            gridNextNumbers.ItemsSource = lastBigNumbers;
            this.fireAdjustmentModel.PropertyChanged += (x, e) => this.IsDirty = true;
            var priravoAssociation = RC.Get<Priravo.Common.Interfaces.IPriravoAssociation>();
            // Without a registered association, visibility and both auto-set flags keep their
            // defaults.
            if( priravoAssociation is not null )
            {
                if ( priravoAssociation.BranchType == PriravoBranchType.MSK )
                {
                    this.VisibilityAdjustment = Visibility.Collapsed;
                }
                // Forestry associations get both automatic numbering options disabled; other
                // branches get them enabled.
                this.AutoSetOnAoNumberIsEnabled = !priravoAssociation.IsForestry();
                this.AutoSetOnKrupNumberIsEnabled = !priravoAssociation.IsForestry();
            }
        }

        public Dictionary<string, object> Save()
        {
            try
            {
                Dictionary<string, object> res = new Dictionary<string, object>();
                // The dictionary is rebuilt from the grid rows on every save, so it holds exactly
                // one entry per row. Two rows with the same pri_kpri make Add throw, and that
                // error is reported as a TorsalinException.
                this.fireAdjustmentModel.LastFireBigNumbers = new SerializableDictionary<decimal, decimal>();
                foreach (var item in lastBigNumbers)
                {
                    this.fireAdjustmentModel.LastFireBigNumbers.Add(item.Prinad.pri_kpri, item.LastBigNumber);
                }
                // осуществление сохранения параметров настройки Пожаров
                Torsalin.Interfaces.Environment.IAdjustmentSaver saver = Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Environment.IAdjustmentSaver>();
                // The saver is not checked for null here; if it is missing, the general catch
                // reports the failure as a TorsalinException.
                saver.Save(this.fireAdjustmentModel);
                IsDirty = false;
                // The saved instance is registered only after saver.Save returns without an error.
                Torsalin.ReferenceCollector.RC.Register<FireAdjustmentModel>(this.fireAdjustmentModel);
                // Returned under the key FireAdjustmentModel to the caller of Save.
                res.Add("FireAdjustmentModel", this.fireAdjustmentModel);
                return res;
            }
            catch (Torsalin.Exceptions.UIException)
            {
                throw;
            }
            catch (Torsalin.Exceptions.TorsalinException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Only unexpected exceptions are logged and wrapped. UI and Torsalin exceptions
                // pass through unchanged.
                Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
                throw new Torsalin.Exceptions.TorsalinException("Непредвиденная ошибка сохранения настроек.", ex);
            }
        }
        public string Header
        {
            get { return "Пожары"; }
        }

        public ImageSource Source { get; private set; }
        public bool IsScrollable => false;
    }
}
