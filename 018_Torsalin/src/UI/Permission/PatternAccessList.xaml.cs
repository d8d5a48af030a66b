/*
 * Pattern-editing panel: Renovate stores the pattern owner, reloads the embedded patternAclList
 * for the given object and then stores the pattern. The Save and Refresh buttons both run Save,
 * and Cancel reports false through the Closing callback.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Data.Common.Model;
using Torsalin.Server.Management;

namespace Torsalin.UI.Permission {
    /// <summary>
    /// Логика взаимодействия для PatternAccessList.xaml
    /// </summary>
    public partial class PatternAccessList : UserControl {

        AccessListPattern pattern;
        AccessListType patternOwner;
        /// <summary>
        /// The host assigns this public delegate. Cancel invokes it directly, so it must be set
        /// before that button can be clicked.
        /// </summary>
        public Action<Boolean> Closing;

        public PatternAccessList() {
            InitializeComponent();
        }

        public void Renovate(String objectName, Object objectId, String objectType, AccessListPattern pattern, AccessListType patternOwner) {
            this.patternOwner = patternOwner;
            patternAclList.Refresh(objectName, objectId, objectType);
            this.pattern = pattern;
        }

        private void btnSave_Click(Object sender, RoutedEventArgs e) {
            Save();
        }

        private void btnRefresh_Click(Object sender, RoutedEventArgs e) {
            Save();
        }

        void btnCancel_Click(Object sender, RoutedEventArgs e) {
            Closing(false);
        }
    }
}
