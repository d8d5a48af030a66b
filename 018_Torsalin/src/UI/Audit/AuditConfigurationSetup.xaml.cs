/*
 * Lets a user choose which attributes of each audit object definition are subscribed. On
 * initialization it loads the objects whose base class is AuditObject from the metasystem table
 * into the upper grid. Selecting an object fills the lower grid with that object type's
 * attributes, checking the ones already subscribed. Toggling a checkbox immediately sends the
 * change to the configuration manager for the selected object. A combo box tagged "D" or "A"
 * narrows the attribute grid to unsubscribed or subscribed attributes.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using Torsalin.MetaData.Interfaces;
using System.Windows;
using System.ComponentModel;
using Torsalin.Server.Management;
using System.Data.SqlClient;
using Xceed.Wpf.DataGrid;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;

namespace Torsalin.UI.Audit
{
    /// <summary>
    /// Interaction logic for AuditConfigurationSetup.xaml
    /// </summary>
    public partial class AuditConfigurationSetup : PersistablePageContent
    {
        /// <summary>
        /// One row of the object query: BASE_CLASS_NAME goes into ObjectType and NATIVE_NAME into
        /// ObjectNativeName.
        /// </summary>
        private class ObjectData
        {
            public string ObjectType { get; set; }
            public string ObjectNativeName { get; set; }

            public ObjectData(string ObjectType, string ObjectNativeName)
            {
                this.ObjectType = ObjectType;
                this.ObjectNativeName = ObjectNativeName;
            }
        }

        /// <summary>
        /// Checkbox row in the attribute grid; each setter raises PropertyChanged so the grid
        /// binding and o_PropertyChanged see changes.
        /// </summary>
        private class ObjectDefinitionPropertyRow : INotifyPropertyChanged
        {
            private string nativeName;
            private string name;
            private bool selected;

            public string NativeName
            {
                get { return this.nativeName; }
                set { this.nativeName = value; NotifyPropertyChanged("NativeName"); }
            }

            public string Name
            {
                get { return this.name; }
                set { this.name = value; NotifyPropertyChanged("Name"); }
            }

            public bool Selected
            {
                get { return this.selected; }
                set { this.selected = value; NotifyPropertyChanged("Selected"); }
            }

            /// <summary>
            /// Assigning through the properties raises PropertyChanged here too, but nothing is
            /// subscribed yet at construction time.
            /// </summary>
            public ObjectDefinitionPropertyRow(string NativeName, string Name)
            {
                this.NativeName = NativeName;
                this.Name = Name;
            }

            public event PropertyChangedEventHandler PropertyChanged;

            private void NotifyPropertyChanged(string propertyName)
            {
                if(this.PropertyChanged != null)
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private Torsalin.Common.Querying.IClientContext contextCommon;
        private Torsalin.MetaData.Interfaces.IGenUIConfigurationManager configurationManager;
        private IList<string> dodList;
        /// <summary>
        /// Filled by GetSubscribedObjects and used as the source of the objects view; cleared
        /// before each reload, so a failed query leaves only the rows read before the error.
        /// </summary>
        private readonly IList<ObjectData> objectDataList = new List<ObjectData>();
        private IList<string> objectTypeList;
        /// <summary>
        /// Rebuilt on each object selection and set to null whenever the attribute grid is reset.
        /// </summary>
        private IList<ObjectDefinitionPropertyRow> objectDefinitionPropertyRowList;

        public AuditConfigurationSetup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must run before any selection event, since the handlers use configurationManager
        /// resolved here.
        /// </summary>
        public override void Initialize(object data, Torsalin.GenUI.Enums.CardEditMode editMode, Dictionary<string, object> args)
        {
            this.CardInstance = data;
            this.configurationManager = Torsalin.Common.Querying.ServiceContainer.Resolve<Torsalin.MetaData.Interfaces.IGenUIConfigurationManager>();
            this.contextCommon = Torsalin.Common.Querying.ServiceContainer.Resolve<Torsalin.Common.Querying.IClientContext>();
            // Each initialization gives the shared client context a fresh random session ID.
            this.contextCommon.SessionID = Guid.NewGuid().ToString();

            this.GetSubscribedObjects();
        }

        /// <summary>
        /// Returns true unconditionally; subscription changes are already sent one by one as
        /// checkboxes change.
        /// </summary>
        public override bool Save()
        {
            return true;
        }

        /// <summary>
        /// Reacts to any property change on a row, but after wiring only Selected normally changes;
        /// it writes that row's Name and checked state against the object selected in the upper
        /// grid, and does nothing when no object is selected.
        /// </summary>
        private void o_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            string attr = ((ObjectDefinitionPropertyRow)sender).Name;

            ObjectData currentObjectData = (ObjectData)this.ctrDataGridObjects.SelectedItem;
            if(currentObjectData != null)
            {
                this.configurationManager.UpdateObjectSubscriptionProperty(currentObjectData.ObjectNativeName, attr, ((ObjectDefinitionPropertyRow)sender).Selected);
            }
        }

        /// <summary>
        /// Loads the AuditObject definitions, then always calls ShowObjects, even when the query
        /// failed and a message box was shown.
        /// </summary>
        private void GetSubscribedObjects()
        {
            SqlConnection myConnection = new SqlConnection();
            SqlCommand myCommand = new SqlCommand();
            SqlDataReader myDataReader;

            DAM_DatabaseAdmin databaseAdmin = new DAM_DatabaseAdmin();
            // Runs outside the try block, so an exception here propagates to Initialize instead of
            // being shown in a message box.
            databaseAdmin.GeneratePermissions(ConfigurationManager.AppSettings["DefaultConnectionString"], ConfigurationManager.AppSettings["MetasystemTablesPrefix"]);

            string query = string.Empty;

            try
            {
                this.objectDataList.Clear();

                myConnection.ConnectionString = ConfigurationManager.ConnectionStrings["ServerExecutionDB"].ToString();
                myCommand.Connection = myConnection;

                // The table prefix from app settings is concatenated into the table name, while
                // the base class value is passed as a SQL parameter.
                query = string.Format("select BASE_CLASS_NAME, NATIVE_NAME from {0}BM_OBJECT_DEFINITION bod where BASE_CLASS_NAME = @BaseClassName order by NATIVE_NAME;", ConfigurationManager.AppSettings["MetasystemTablesPrefix"]);

                myCommand.CommandText = query;
                myCommand.Parameters.AddWithValue("@BaseClassName", "AuditObject");

                myConnection.Open();

                myDataReader = myCommand.ExecuteReader();

                while(myDataReader.Read())
                {
                    // GetString requires both columns to be non-null strings; a null value throws
                    // and ends the read loop through the catch.
                    ObjectData objectData = new ObjectData(myDataReader.GetString(0), myDataReader.GetString(1));

                    this.objectDataList.Add(objectData);
                }

                myConnection.Close();
            }
            catch(Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }

            this.ShowObjects();
        }

        private void ShowObjects()
        {
            this.ctrDataGridObjectFields.ItemsSource = null;
            this.ctrDataGridObjectFields.Items.Clear();
            this.ctrDataGridObjectFields.UpdateLayout();
            this.objectDefinitionPropertyRowList = null;

            // Clearing ItemsSource before replacing the view's Source detaches the grid from the
            // old view while it is rebuilt.
            this.ctrDataGridObjects.ItemsSource = null;
            ((CollectionViewSource)this.FindResource("ViewSourceObjects")).Source = objectDataList;
            // The objects view gets FilterAction as its filter; with no combo selection that
            // predicate takes the default branch and keeps every row.
            this.ctrDataGridObjects.ItemsSource = ((CollectionViewSource)this.FindResource("ViewSourceObjects")).View;
            ((CollectionViewSource)this.FindResource("ViewSourceObjects")).View.Filter = FilterAction;
        }

        /// <summary>
        /// Runs on every object selection change; it resets the attribute grid first, so an empty
        /// selection leaves the grid empty.
        /// </summary>
        private void ShowObjectFields()
        {
            this.ctrDataGridObjectFields.ItemsSource = null;
            this.ctrDataGridObjectFields.Items.Clear();
            this.objectDefinitionPropertyRowList = null;
            ObjectData currentObjectData = (ObjectData)this.ctrDataGridObjects.SelectedItem;

            if(currentObjectData != null)
            {
                this.ctrDataGridObjectFields.ItemsSource = null;

                var attributes = this.configurationManager.GetAttributes(currentObjectData.ObjectType);
                // Names of the attributes currently subscribed for this object; used only to set
                // each row's initial checkbox.
                List<string> objectAttributeList = new List<string>(this.configurationManager.GetObjectAttributes(currentObjectData.ObjectNativeName));

                if(attributes == null)
                {
                    throw new Exception("No object attribute details available");
                }

                // NativeName comes from MemberInfoKey, while Name is what gets compared against
                // subscriptions and sent in updates.
                this.objectDefinitionPropertyRowList = attributes.Select(op => new ObjectDefinitionPropertyRow(op.MemberInfoKey, op.Name)).ToList();

                foreach(ObjectDefinitionPropertyRow row in this.objectDefinitionPropertyRowList)
                {
                    // Selected is set before the handler is attached, so marking the initial state
                    // does not send updates back to the configuration manager.
                    row.Selected = objectAttributeList.Contains(row.Name);
                    row.PropertyChanged += o_PropertyChanged;
                }

                ((CollectionViewSource)this.FindResource("ViewSourceObjectFields")).Source = this.objectDefinitionPropertyRowList;
                // The filter is applied after binding, so a combo choice made earlier also applies
                // to the new object's rows.
                this.ctrDataGridObjectFields.ItemsSource = ((CollectionViewSource)this.FindResource("ViewSourceObjectFields")).View;
                this.ApplyFilter();
            }
        }

        private void ApplyFilter()
        {
            // Without a combo selection the attribute view keeps no filter and every row stays
            // visible.
            if(this.ctrCmbSubscribedObjects.SelectedItem != null)
            {
                ICollectionView view = ((CollectionViewSource)this.FindResource("ViewSourceObjectFields")).View;

                if(view != null)
                {
                    view.Filter = FilterAction;

                    view.Refresh();
                }
            }
        }

        /// <summary>
        /// Tag "D" keeps rows whose Name is not in the object's SubscribedMemberInfoDataElement
        /// member list, "A" keeps only those in it, and any other tag keeps all rows. For a
        /// subscribed list of X and Y, row Z is shown under "D" and hidden under "A". The data
        /// state is fetched again for every row tested.
        /// </summary>
        private bool FilterAction(object obj)
        {
            ObjectData currentObjectData = (ObjectData)this.ctrDataGridObjects.SelectedItem;

            // The combo items are expected to be ComboBoxItem instances whose Tag holds the filter
            // code.
            string attr = this.ctrCmbSubscribedObjects.SelectedItem != null ? ((ComboBoxItem)this.ctrCmbSubscribedObjects.SelectedItem).Tag.ToString() : string.Empty;

            switch(attr)
            {
                case "D":
                    {
                        List<string> ObjectSubscribedAttributeList = new List<string>(this.configurationManager.GetObjectDefinitionDataState(currentObjectData.ObjectNativeName, null).SubscribedMemberInfoDataElement.MemberList);
                        var data = (ObjectDefinitionPropertyRow)obj;

                        return !ObjectSubscribedAttributeList.Contains(data.Name);
                    }

                case "A":
                    {
                        List<string> ObjectSubscribedAttributeList = new List<string>(this.configurationManager.GetObjectDefinitionDataState(currentObjectData.ObjectNativeName, null).SubscribedMemberInfoDataElement.MemberList);
                        var data = (ObjectDefinitionPropertyRow)obj;

                        if(ObjectSubscribedAttributeList.Contains(data.Name))
                        {
                            return true;
                        }

                        return false;
                    }

                default:
                    return true;
            }
        }

        /// <summary>
        /// Reapplies the filter to the current attribute rows when the filter choice changes.
        /// </summary>
        private void ctrCmbSubscribedObjects_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.ApplyFilter();
        }

        /// <summary>
        /// Reloads the attribute grid for the newly selected object.
        /// </summary>
        private void ctrDataGridObjects_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.ShowObjectFields();
        }

        private void ButtonSave_Click(object sender, RoutedEventArgs e)
        {
            return;
        }
    }
}
