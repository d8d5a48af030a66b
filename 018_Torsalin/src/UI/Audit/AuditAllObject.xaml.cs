/*
 * A WPF page control exposes a begin and end date and two lists, one of users and one of object
 * definitions, as dependency properties for its XAML to bind to. The date defaults come from
 * static initializers, so they are set once when the type is initialized. The constructor swaps in
 * fresh lists before loading the XAML.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Data.Common.Model;
using Torsalin.Common.Querying;
using Torsalin.GenUI.Controls;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.UI.Audit
{
    /// <summary>
    /// Interaction logic for AuditAllObject.xaml
    /// </summary>
    public partial class AuditAllObject : UIPageContent
    {
        private IClientContext clContext;
        private IList<Data.Common.Model.Audit> auditList;
        private Dictionary<string, string> objectTypeList;
        private IGenUIConfigurationManager configurationManager;
        private bool _isLoaded;

        /// <summary>
        /// The default is midnight of the day the type was first initialized. A page opened on a
        /// later day keeps that earlier date until something sets it.
        /// </summary>
        public static readonly DependencyProperty BeginDateProperty = DependencyProperty.Register("BeginDate",
            typeof (DateTime), typeof (AuditAllObject), new PropertyMetadata(DateTime.Now.Date));

        public DateTime BeginDate
        {
            get { return (DateTime)GetValue(BeginDateProperty); }
            set { SetValue(BeginDateProperty, value); }
        }

        /// <summary>
        /// Ends one day after the begin default, so the default range covers one whole day: for day
        /// D, from 00:00 on D to 00:00 on D+1.
        /// </summary>
        public static readonly DependencyProperty EndDateProperty = DependencyProperty.Register("EndDate",
            typeof(DateTime), typeof(AuditAllObject), new PropertyMetadata(DateTime.Now.Date.AddDays(1)));

        public DateTime EndDate
        {
            get { return (DateTime)GetValue(EndDateProperty); }
            set { SetValue(EndDateProperty, value); }
        }

        /// <summary>
        /// Each instance is given its own list in the constructor, so users added on one page
        /// stay on that page.
        /// </summary>
        public static readonly DependencyProperty UsersProperty = DependencyProperty.Register("Users",
            typeof(List<User>), typeof(AuditAllObject), new PropertyMetadata(new List<User>()));

        /// <summary>
        /// There is no setter, so callers change the list's contents rather than replacing the
        /// list.
        /// </summary>
        public List<User> Users
        {
            get
            {
                return (List<User>)GetValue(UsersProperty);
            }
        }

        /// <summary>
        /// Each instance is given its own list in the constructor, in the same way as Users.
        /// </summary>
        public static readonly DependencyProperty DodsProperty = DependencyProperty.Register("Dods",
            typeof(List<ObjectDefinition>), typeof(AuditAllObject), new PropertyMetadata(new List<ObjectDefinition>()));

        public List<ObjectDefinition> Dods
        {
            get { return (List<ObjectDefinition>)GetValue(DodsProperty); }
        }

        public AuditAllObject()
        {
            // These calls come before InitializeComponent, so the XAML loads against this page's
            // own lists and not the one default list in the metadata.
            SetValue(UsersProperty, new List<User>());
            SetValue(DodsProperty, new List<ObjectDefinition>());
            InitializeComponent();
        }
    }
}
