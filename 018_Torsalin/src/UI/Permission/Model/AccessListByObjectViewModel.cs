using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Torsalin.Common.Collections;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.MetaData.Configuration.UI;
using Data.Common.Model;

namespace Torsalin.UI.Permission.Model
{
    /// <summary>
    /// This class is the data context of the Access Rights By Object Manager card.
    /// </summary>
    public class AccessListByObjectViewModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Backing fields for the three per-operation access flags; each setter raises change
        /// notification on every assignment, even when the value is unchanged.
        /// </summary>
        private bool
            _currentDodReadAccessByObject,
            _currentDodUpdateAccessByObject,
            _currentDodDeleteAccessByObject;

        /// <summary>
        /// DODs with "CanTakeAccessByObject" option.
        /// </summary>
        private readonly NotifyPropertyChangedObservableCollection<ObjectDefinition> dodsWithAccessByObject;

        /// <summary>
        /// User Group List.
        /// </summary>
        private readonly NotifyPropertyChangedObservableCollection<UserGroup> userGroups;

        /// <summary>
        /// User Group's selected index.
        /// </summary>
        private int
            userGroupSelectedIndex,
            dodSelectedIndex;

        /// <summary>
        /// Grid's data.
        /// </summary>
        private DataTable gridData;

        /// <summary>
        /// User Group item for which is shown the access list. 
        /// </summary>
        private UserGroup currentUserGroup;

        /// <summary>
        /// ObjectDefinition for which the Access List is shown.
        /// </summary>
        private ObjectDefinition currentDod;

        /// <summary>
        /// The View for which the Access List is shown (by now it is always Main)
        /// </summary>
        private ViewDefinition currentDodView;

        /// <summary>
        /// Error message for notifications area.
        /// </summary>
        private string errorMessage;

        /// <summary>
        /// If any operation is in progress.
        /// </summary>
        private bool isInProgress;

        /// <summary>
        /// We should release resources after using VM.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// Handler list behind the explicit PropertyChanged event; NotifyPropertyChanged reads it
        /// directly instead of going through the event.
        /// </summary>
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Both lists start empty and are filled in place, so bindings keep the same collections.
        /// </summary>
        public AccessListByObjectViewModel()
        {
            dodsWithAccessByObject = new NotifyPropertyChangedObservableCollection<ObjectDefinition>();
            userGroups = new NotifyPropertyChangedObservableCollection<UserGroup>();
        }

        /// <summary>
        /// Flag is the selected ObjectDefinition can be "Read" with the help of "Access List". 
        /// </summary>
        public bool CurrentDodReadAccessByObject
        {
            // Returns the stored flag as is; nothing here derives it from CurrentDod, so the
            // caller must set it whenever the selected object definition changes.
            get { return _currentDodReadAccessByObject; }
            set
            {
                // The value is not compared with the old one, so bindings are refreshed even when
                // the same value is written again.
                _currentDodReadAccessByObject = value;
                NotifyPropertyChanged("CurrentDodReadAccessByObject");
            }
        }

        /// <summary>
        /// Flag is the selected ObjectDefinition can be "Updated" with the help of "Access List". 
        /// </summary>
        public bool CurrentDodUpdateAccessByObject
        {
            get { return _currentDodUpdateAccessByObject; }
            set
            {
                _currentDodUpdateAccessByObject = value;
                NotifyPropertyChanged("CurrentDodUpdateAccessByObject");
            }
        }

        /// <summary>
        /// Flag is the selected ObjectDefinition can be "Deleted" with the help of "Access List". 
        /// </summary>
        public bool CurrentDodDeleteAccessByObject
        {
            get { return _currentDodDeleteAccessByObject; }
            set
            {
                _currentDodDeleteAccessByObject = value;
                NotifyPropertyChanged("CurrentDodDeleteAccessByObject");
            }
        }

        /// <summary>
        /// DODs with "CanTakeAccessByObject" option.
        /// </summary>
        public NotifyPropertyChangedObservableCollection<ObjectDefinition> DodsWithAccessByObject
        {
            get { return dodsWithAccessByObject; }
        }

        /// <summary>
        /// User Group List.
        /// </summary>
        public NotifyPropertyChangedObservableCollection<UserGroup> UserGroups
        {
            get { return userGroups; }
        }

        /// <summary>
        /// User Group's selected index.
        /// </summary>
        public int UserGroupSelectedIndex
        {
            // A plain index with no range check; -1 or an index past the end of UserGroups is
            // stored and raised unchanged, and the consumer must handle it.
            get { return userGroupSelectedIndex; }
            set
            {
                userGroupSelectedIndex = value;
                NotifyPropertyChanged("UserGroupSelectedIndex");
            }
        }

        /// <summary>
        /// ObjectDefinition's selected index.
        /// </summary>
        public int DodSelectedIndex
        {
            // The same rule applies as for the group index: nothing ties this value to the count
            // of DodsWithAccessByObject.
            get { return dodSelectedIndex; }
            set
            {
                dodSelectedIndex = value;
                NotifyPropertyChanged("DodSelectedIndex");
            }
        }

        /// <summary>
        /// Grid's data.
        /// </summary>
        public DataTable GridData
        {
            get { return gridData; }
            set
            {
                // Replacing the table raises "GridData", so bound grids rebind to the new
                // instance; edits made inside the old table raise nothing here.
                gridData = value;
                NotifyPropertyChanged("GridData");
            }
        }

        /// <summary>
        /// User Group item for which is shown the access list. 
        /// </summary>
        public UserGroup CurrentUserGroup
        {
            get { return currentUserGroup; }
            set
            {
                currentUserGroup = value;
                NotifyPropertyChanged("CurrentUserGroup");
            }
        }

        /// <summary>
        /// ObjectDefinition for which the Access List is shown.
        /// </summary>
        public ObjectDefinition CurrentDod
        {
            get { return currentDod; }
            set
            {
                currentDod = value;
                NotifyPropertyChanged("CurrentDod");
            }
        }

        /// <summary>
        /// The View for which the Access List is shown (by now it is always Main)
        /// </summary>
        public ViewDefinition CurrentDodView
        {
            get { return currentDodView; }
            set
            {
                currentDodView = value;
                NotifyPropertyChanged("CurrentDodView");
            }
        }

        /// <summary>
        /// Error message for notifications area.
        /// </summary>
        public string ErrorMessage
        {
            get { return errorMessage; }
            set
            {
                errorMessage = value;
                NotifyPropertyChanged("ErrorMessage");
            }
        }


        /// <summary>
        /// If any operation is in progress.
        /// </summary>
        public bool IsInProgress
        {
            get { return isInProgress; }
            set
            {
                isInProgress = value;
                NotifyPropertyChanged("IsInProgress");
            }
        }

        #region INotifyPropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged
        {
            // Explicit accessors keep subscribers in the private delegate so the raise method can
            // test it for null before invoking.
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected void NotifyPropertyChanged(String propertyName)
        {
            // With no subscribers the delegate is null, and raising is then skipped rather than
            // throwing.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Dispose 

        public void Dispose()
        {
            // Managed cleanup runs here, and finalization is suppressed because the managed
            // collections are now released.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls no-ops, so the collections are disposed at
            // most once.
            if (!disposed)
            {
                if (disposing)
                {
                    // free other managed objects that implement IDisposable only
                    dodsWithAccessByObject.Dispose();
                    // Both collections are readonly and exposed through properties, so any binding
                    // still holding them sees disposed collections after this.
                    userGroups.Dispose();
                }

                // The flag is set even on the finalizer path (disposing false), where managed
                // members are deliberately left untouched.
                disposed = true;
            }
        }

        #endregion
    }
}
