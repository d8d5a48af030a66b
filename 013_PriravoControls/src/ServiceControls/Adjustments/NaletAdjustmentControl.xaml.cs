/*
 * Edits a NaletAdjustmentModel on a page. The constructor loads the model through the
 * IAdjustmentSaver, copies its FrequencyAviaMonitoring dictionary into a list of UchetNaletFreq
 * rows bound to gridKpoFreqNumbers, and binds the model itself as the DataContext. Any property
 * change on the model marks the page dirty. Save writes the rows back into a new dictionary,
 * stores the model through the same saver, and switches the dbo.NaletDateEnd trigger to match
 * AutoLadningDateCalculate. PageContentUnloaded detaches the change handler that the constructor
 * attached.
 */
using Priravo.Common.Interfaces;
using Priravo.Common.Model.Adjustments;
using Torsalin.GenUI.Controls;
using Torsalin.Interfaces.Environment;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;
using Torsalin.ReferenceCollector;



using Priravo.Common.Model;

using Data.Galretia.Model.Old;

using Torsalin.Common.Querying.Progress.Command;
using Torsalin.GenUI;
using Torsalin.UI.Adjustment;
using System.Windows;
using Torsalin.Common.Collections;
using Torsalin.GenUI.Interfaces;
using Torsalin.Exceptions;
using Torsalin.Common.Querying;

using System.Windows.Input;


using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Priravo.Controls.ServiceControls.Adjustments
{
    /// <summary>
    /// Interaction logic for NaletAdjustmentControl.xaml
    /// </summary>
    public partial class NaletAdjustmentControl : PersistablePageContent, IAdjustmentControl
    {
        
        #region Private Data

        /// <summary>
        /// Model shared by the bindings, the saver and Save; it is filled once in the constructor.
        /// </summary>
        private NaletAdjustmentModel naletAdjustmentModel;

        /// <summary>
        /// Editable rows shown in the grid. Until Save copies them back, these rows, not the
        /// model's dictionary, hold the current values.
        /// </summary>
        private List<UchetNaletFreq> frequencyAviaMonitoring;

        #endregion Private Data



        #region Constructors        

        /// <summary>
        /// Конструктор контрола, отображающего частоты
        /// </summary>
        public NaletAdjustmentControl()
            : base()
        {
            InitializeComponent();
            naletAdjustmentModel = new NaletAdjustmentModel();
            RC.Get<IAdjustmentSaver>().Fill(naletAdjustmentModel);

            frequencyAviaMonitoring = new List<UchetNaletFreq>(5);

            // With no stored entries the grid gets five default rows, KpoLevel 1 to 5, each with
            // Freq 0. Otherwise it gets one row per stored key and value, in the dictionary's
            // enumeration order.
            if (naletAdjustmentModel.FrequencyAviaMonitoring.Count == 0)
            {
                for (int i = 1; i <= 5; i++)
                {
                    frequencyAviaMonitoring.Add(new UchetNaletFreq()
                    {
                        KpoLevel = i,
                        Freq = 0,
                    });
                }
            } else
            {
                foreach (var item in naletAdjustmentModel.FrequencyAviaMonitoring)
                {
                    frequencyAviaMonitoring.Add(new UchetNaletFreq()
                    {
                        KpoLevel = item.Key,
                        Freq = item.Value,
                    });
                }
            }


            gridKpoFreqNumbers.ItemsSource = frequencyAviaMonitoring;

            // Only property changes on the model itself set IsDirty; the handler is removed again
            // in PageContentUnloaded.
            this.naletAdjustmentModel.PropertyChanged += new PropertyChangedEventHandler(naletAdjustmentModel_PropertyChanged);
            this.DataContext = naletAdjustmentModel;
        }

        private void naletAdjustmentModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.IsDirty = true;
        }

        #endregion Constructors

        #region Public Methods
        public override void PageContentUnloaded()
        {
            base.PageContentUnloaded();
            // A new delegate over the same instance and method compares equal, so this removes the
            // handler added in the constructor.
            this.naletAdjustmentModel.PropertyChanged -= new PropertyChangedEventHandler(naletAdjustmentModel_PropertyChanged);
        }

        public override string GetPageTitle()
        {
            return "Налеты";
        }

        /// <summary>
        /// Matches on the type's full name alone and ignores data, so any request keyed by this
        /// class counts as this page; a null key never matches.
        /// </summary>
        public override bool IsSameData(string key, object data)
        {
            if (key == null)
            {
                return false;
            }
            // сравнить по имени класса, т.к. иначе будет вечное зацикливание по OpenPageDataRequest
            return String.Equals(key, GetType().FullName);
        }

        public Dictionary<string, object> Save()
        {
            try
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                var saver = RC.Get<IAdjustmentSaver>();
                // With no saver registered nothing is written, yet the method still clears IsDirty
                // and returns an empty dictionary.
                if (saver != null)
                {
                    // The dictionary is rebuilt from scratch, so the grid rows fully replace the
                    // old entries, with each KpoLevel becoming a key.
                    naletAdjustmentModel.FrequencyAviaMonitoring = new SerializableDictionary<decimal, decimal>();
                    foreach (var item in frequencyAviaMonitoring)
                    {
                        naletAdjustmentModel.FrequencyAviaMonitoring.Add(item.KpoLevel, item.Freq);
                    }

                    saver.Save(naletAdjustmentModel);
                    // The returned dictionary carries the saved model under this key for whoever
                    // consumes the result of the save.
                    dict.Add("CONSTNaletAdjustmentModelNotification", naletAdjustmentModel);
                    // After the model is saved, runs ENABLE or DISABLE TRIGGER on dbo.NaletWork
                    // according to AutoLadningDateCalculate. For example, true gives "ENABLE
                    // TRIGGER dbo.NaletDateEnd on dbo.NaletWork".
                    RC.GetContext<YasenOldEntities>().ProcessObject(new AnyCommand(), "Execute", new Dictionary<object, object>() { { "SqlCommand", String.Format("{0} TRIGGER dbo.NaletDateEnd on dbo.NaletWork",
                        naletAdjustmentModel.AutoLadningDateCalculate ? "ENABLE" : "DISABLE") } });
                }
                // Reached only when every step above succeeded; any exception propagates unchanged
                // and leaves IsDirty set.
                IsDirty = false;
                return dict;
            }
            catch (UIException)
            {
                throw;
            }
            catch (TorsalinException)
            {
                throw;
            }
            catch(Exception)
            {
                throw;
            }
        }

        #endregion Public Methods


        #region Public Properties

        public string Header
        {
            get
            {
                return "Налеты";
            }
        }

        public ImageSource Source
        {
            get
            {
                // Resolves the 24-pixel image on every read, since nothing is cached here.
                return RC.Get<IUIImageResolver>().Resolve("plane2.ico", 24);
            }
        }

        public bool IsScrollable
        {
            get
            {
                return false;
            }
        }

        #endregion Public Properties
    }
}
