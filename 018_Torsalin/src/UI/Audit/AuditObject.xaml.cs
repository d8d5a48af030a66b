/*
 * Code-behind for a page that opens the action log on the context of one audit entry. After
 * construction, the caller fills Users and then calls Initialize with the entry and a client
 * context. Initialize binds the user combo box to Users, selects the entry's user and narrows the
 * date range to the entry's day. It then calls ShowProtocol when the entry refers to an object,
 * and calls ApplyFilter in every case. BeginDate and EndDate are dependency properties with date
 * defaults, and Users and Dods hold per-instance lists.
 */
namespace Torsalin.UI.Audit
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    using Torsalin.GenUI.Controls;
    using Torsalin.MetaData.Configuration.DOD;
    using Torsalin.Common.Querying;

    using global::Data.Common.Model;

    /// <summary>
    /// Interaction logic for AuditObject.xaml
    /// </summary>
    public partial class AuditObject : UIPageContent
    {
        #region Fields
        /// <summary>
        /// Initialize sets the entry, and its UserId, Date, ObjectGuid and ObjectId decide the
        /// selected user, the date range and whether ShowProtocol runs.
        /// </summary>
        private Data.Common.Model.Audit currentAudit;
        private IClientContext context;
        private IList<Audit> auditList;
        private AuditCommonMethods auditCommonMethods = new AuditCommonMethods();

        /// <summary>
        /// All four properties are registered in the static constructor. The BeginDate and EndDate
        /// defaults are computed once, when the type is first initialized, so a page created on a
        /// later day still starts with that first day until Initialize overwrites them.
        /// </summary>
        public static readonly DependencyProperty BeginDateProperty;
        public static readonly DependencyProperty EndDateProperty;
        public static readonly DependencyProperty UsersProperty;
        public static readonly DependencyProperty DodsProperty;

        #endregion

        #region Properties
        public DateTime BeginDate
        {
            get { return (DateTime)GetValue(BeginDateProperty); }
            set { SetValue(BeginDateProperty, value); }
        }

        public DateTime EndDate
        {
            get { return (DateTime)GetValue(EndDateProperty); }
            set { SetValue(EndDateProperty, value); }
        }

        /// <summary>
        /// The wrapper has no setter, so the list is either filled in place or replaced through
        /// SetValue with UsersProperty; the combo box bound in Initialize uses whichever instance
        /// is current at that call.
        /// </summary>
        public List<User> Users
        {
            get { return (List<User>)GetValue(UsersProperty); }
        }

        public List<ObjectDefinition> Dods
        {
            get { return (List<ObjectDefinition>)GetValue(DodsProperty); }
        }

        #endregion

        #region Construct
        static AuditObject()
        {
            BeginDateProperty = DependencyProperty.Register("BeginDate", typeof(DateTime), typeof(AuditObject),
                                                              new PropertyMetadata(DateTime.Now.Date));
            EndDateProperty = DependencyProperty.Register("EndDate", typeof(DateTime), typeof(AuditObject),
                                                              new PropertyMetadata(DateTime.Now.Date.AddDays(1)));
            // Each instance is given its own Users and Dods lists in the constructor, so filling
            // Users on one page leaves other pages as they are.
            UsersProperty = DependencyProperty.Register("Users", typeof(List<User>), typeof(AuditObject),
                                                       new PropertyMetadata(new List<User>()));
            DodsProperty = DependencyProperty.Register("Dods", typeof(List<ObjectDefinition>), typeof(AuditObject),
                                                       new PropertyMetadata(new List<ObjectDefinition>()));

        }

        /// <summary>
        /// The per-instance lists are set before InitializeComponent, so anything the markup reads
        /// from Users or Dods during InitializeComponent sees this page's lists rather than the
        /// shared defaults.
        /// </summary>
        public AuditObject()
        {
            SetValue(UsersProperty, new List<User>());
            SetValue(DodsProperty, new List<ObjectDefinition>());
            InitializeComponent();
        }

        #endregion

        #region Methods

        public override bool IsSameData(string key, object data)
        {
            return true;
        }

        public override string GetPageTitle()
        {
            // The title is the same fixed string whichever entry is loaded.
            return "Журнал действий";
        }

        public void Initialize(Data.Common.Model.Audit currentAudit, IClientContext context)
        {
            this.context = context;
            this.currentAudit = currentAudit;
            this.ctrUserCombo.ItemsSource = Users;
            // First throws InvalidOperationException when no user has UserId equal to the entry's UserId,
            // including when Users is still the empty default list, so Users must be filled before
            // Initialize is called.
            ctrUserCombo.SelectedItem = Users.First(l => l.UserId == currentAudit.UserId);
            // Both bounds drop the time of day: an entry logged at 14:35 gives BeginDate at 00:00
            // that day and EndDate at 00:00 the next day, a one-day window that replaces the
            // registered defaults.
            BeginDate = currentAudit.Date.Date;
            EndDate = currentAudit.Date.Date.AddDays(1);

            // Only an entry that refers to an object (by Guid or by its string/number id) gets its
            // protocol shown; the filter is applied in every case.
            if (currentAudit.ObjectGuid != null
                || currentAudit.ObjectId != null)
            {
                this.ShowProtocol();
            }
            this.ApplyFilter();
        }

        void ShowProtocol()
        {

        }


        #region Filtering

        private void ApplyFilter()
        {

        }

        private bool FilterAction(Object obj)
        {
            return true;
        }


        private void cmbAction_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void ctrAuditDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void ctrUserCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
        private void setInfoLabelText(string txt = "", bool isError = false)
        {

        }
        #endregion
        #endregion
    }
}
