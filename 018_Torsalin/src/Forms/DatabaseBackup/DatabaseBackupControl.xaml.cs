/*
 * Lets a settings page show a data object and save it: Initialize stores the object, the edit mode
 * and the arguments, then makes the object the control's DataContext. Any PropertyChanged from
 * that object sets IsDirty. Save later persists the stored object when it is IPersistable and
 * clears IsDirty, whether the Save button or the host calls it. Initialize must run first, because
 * Save reads the fields it fills. The other members answer the host's adjustment-control and part
 * contracts with fixed values or empty bodies.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Data.Common;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.MetaData.Configuration.Part;
using Torsalin.Server.Management;
using Torsalin.UI.Adjustment;
using Newtonsoft.Json;
using System.Windows.Controls.Primitives;
using Xceed.Wpf.DataGrid;


namespace Torsalin.Forms.DatabaseBackup
{
    /// <summary>
    /// Interaction logic for DatabaseBackup
    /// </summary>
    public sealed partial class DatabaseBackupControl : PersistablePageContent, IAdjustmentControl, IPart
    {
        /// <summary>
        /// Raised by dc_OnMigrationsCompleted with the string that method receives; when no handler
        /// is attached, nothing is raised.
        /// </summary>
        public event Action<string> OnMigrationsCompleted;

        public DatabaseBackupControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// PartDefinition has a private setter, so this is the only place it gets a value; the
        /// parameterless constructor leaves it null.
        /// </summary>
        public DatabaseBackupControl(PartDefinition partDefinition)
        {
            InitializeComponent();
            PartDefinition = partDefinition;
        }


        /// <summary>
        /// Set by InternalInitialize; until then Save skips persisting but still clears IsDirty.
        /// </summary>
        private bool _isLoaded;

        private object _data;
        private CardEditMode _editMode;
        private Dictionary<string, object> _args;

        /// <summary>
        /// The page shows the data it was opened with; a change in it makes the page dirty.
        /// </summary>
        private void InternalInitialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            // The old DataContext is unhooked first, so an object that has been replaced can no
            // longer mark this page dirty. When data is null or not observable, no handler is
            // attached.
            if (DataContext is INotifyPropertyChanged old)
                old.PropertyChanged -= dc_PropertyChanged;
            DataContext = data;
            if (data is INotifyPropertyChanged dc)
                dc.PropertyChanged += dc_PropertyChanged;
            _isLoaded = true;
        }

        private void dc_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsDirty = true;
            NotifyPropertyChanged(nameof(IsDirty));
        }

        /// <summary>
        /// Saves the page's data (the backup settings persist themselves) and hands back no values
        /// of its own to the settings page.
        /// </summary>
        public Dictionary<string, object> Save()
        {
            if (_isLoaded && _data is IPersistable persistable)
                persistable.Save();
            // Cleared even when nothing was persisted, for example before Initialize or when the
            // data is not IPersistable.
            IsDirty = false;
            NotifyPropertyChanged(nameof(IsDirty));
            return new Dictionary<string, object>();
        }

        public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            // Save reads _data rather than DataContext, so this field must be filled before any
            // save.
            _data = data;
            _editMode = editMode;
            _args = args;
            InternalInitialize(data, editMode, args);
        }

        private void dc_OnMigrationsCompleted(string obj)
        {
            if (OnMigrationsCompleted != null) OnMigrationsCompleted(obj);
        }

        #region IAdjustmentControl members

        public string Header
        {
            // Header and Source return null and IsScrollable returns false, so the host gets no
            // title, no icon and no scrolling from this control.
            get { return null;}
        }

        public ImageSource Source
        {
            get { return null; }
        }
        public bool IsScrollable
        {
            get { return false; }
        }

        public void PartLoaded()
        {
        }

        public void PartUnloaded()
        {
        }

        private PartDefinition partDefinition;

        public PartDefinition PartDefinition
        {
            get { return partDefinition; }
            private set { partDefinition = value; }
        }

        #endregion

        private void DataGridControlSelectionChanged1(object sender, DataGridSelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Save and refresh are wired from the XAML; refresh does nothing yet.
        /// </summary>
        private void BtnSave_OnClick(object sender, RoutedEventArgs e)
        {
            // The empty dictionary that Save returns is discarded here.
            Save();
        }

        private void BtnRefresh_OnClick(object sender, RoutedEventArgs e)
        {
        }
    }

}
