namespace Torsalin.GenUI.Controls
{
    #region Using
    using System.ComponentModel;

    using Torsalin.GenUI.Interfaces;
    #endregion

    /// <summary>
    /// This class describes a page content.
    /// </summary>
    /// <seealso cref="Torsalin.GenUI.Controls.UIPageContent" />
    /// <seealso cref="Torsalin.GenUI.Interfaces.IPersistable" />
    /// <seealso cref="System.ComponentModel.INotifyPropertyChanged" />
    public class PersistablePageContent : UIPageContent, IPersistable, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Backing store for IsDirty; it is a plain field, so changing it raises no PropertyChanged
        /// and no binding sees the change.
        /// </summary>
        private bool isDirty;

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the current instance is dirty (i.e. has been modified).
        /// </summary>
        public virtual bool IsDirty
        {
            // Derived classes may override IsDirty, and only they can set it, through the
            // protected setter.
            get { return this.isDirty; }
            protected set { this.isDirty = value; }
        }

        #endregion

        #region Events

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #endregion

        #region Methods

        #region IPersistable members

        /// <summary>
        /// Saves this instance.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the instance is saved successfully; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool Save()
        {
            // Default reports success without doing any work; callers treat false as a failed
            // save, so overrides that persist data should return false on failure.
            return true;
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public virtual void Cancel()
        {
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Notifies the property change.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, so this check keeps the raise from throwing.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #endregion
    }
}
