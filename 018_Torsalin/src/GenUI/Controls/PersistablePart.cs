namespace Torsalin.GenUI.Controls
{
    #region Using
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    using Torsalin.GenUI.Enums;
    using Torsalin.GenUI.Interfaces;
    using Torsalin.MetaData.Configuration.Part;
    #endregion


    /// <summary>
    /// This class describes a part whose changes can be saved or cancelled.
    /// </summary>
    /// <seealso cref="Torsalin.GenUI.Controls.Part" />
    /// <seealso cref="Torsalin.GenUI.Interfaces.IPersistable" />
    /// <seealso cref="System.ComponentModel.INotifyPropertyChanged" />
    public class PersistablePart : Part, IPersistable, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Assigned here but never read in the shown code.
        /// </summary>
        private bool isManuallyIsDirtyChange = false;

        /// <summary>
        /// The save and cancel buttons registered with this part; they follow IsDirty.
        /// </summary>
        private readonly List<Button> saveCancelButtons = new List<Button>();

        #endregion

        #region Dependency Properties

        /// <summary>
        /// The is dirty property
        /// </summary>
        public static readonly DependencyProperty IsDirtyProperty = DependencyProperty.Register("IsDirty",
                                                                typeof(bool),
                                                                typeof(PersistablePart),
                                                                new FrameworkPropertyMetadata(false,
                                                                FrameworkPropertyMetadataOptions.None,
                                                                IsDirtyChanged));

        /// <summary>
        /// The manual is dirty control property
        /// </summary>
        public static readonly DependencyProperty ManualIsDirtyControlProperty = DependencyProperty.Register("ManualIsDirtyControl",
                                                                typeof(bool),
                                                                typeof(PersistablePart),
                                                                new FrameworkPropertyMetadata(false,
                                                                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                                                                isManualIsDirtyChanged));
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="PersistablePart" /> class.
        /// </summary>
        public PersistablePart() : base()
        {
            this.DataContextChanged += PersistablePart_DataContextChanged;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PersistablePart" /> class.
        /// </summary>
        /// <param name="partDefinition">The part definition.</param>
        public PersistablePart(PartDefinition partDefinition) : base(partDefinition)
        {
            this.DataContextChanged += PersistablePart_DataContextChanged;
        }
        #endregion             

        #region Methods

        #region Part Members

        /// <summary>
        /// Initializes the specified data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="editMode">The edit mode.</param>
        /// <param name="args">The arguments.</param>
        public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            base.Initialize(data, editMode, args);
        }
        #endregion

        /// <summary>
        /// Registers the action.
        /// </summary>
        /// <param name="button">The button.</param>
        protected override void OnRegisterAction(Button button)
        {
            // Buttons without a CustomCommandTag are left unchanged and only passed on to the base
            // registration.
            CustomCommandTag tag = button.GetValue(Behaviors.CustomCommandBehavior.CommandTagProperty) as CustomCommandTag;

            if (tag != null)
            {
                // Matching ignores case, so "Save" and "SAVE" both count as save.
                switch (tag.Name.ToLowerInvariant())
                {
                    case "save":
                        // Save and cancel start enabled only when there are unsaved changes; a
                        // clean part registers them disabled, and IsDirtyChanged enables them later.
                        button.IsEnabled = this.IsDirty;
                        this.saveCancelButtons.Add(button);
                        break;
                    case "cancel":
                        button.IsEnabled = this.IsDirty;
                        this.saveCancelButtons.Add(button);
                        break;
                    // Previous, next, printreport and unknown tags keep whatever enabled state the
                    // button already has.
                    case "previous":
                        break;
                    case "next":
                        break;
                    case "printreport":
                        break;
                    default:
                        break;
                }
            }

            // Runs after the enabled state is set, so base registration sees the adjusted button.
            base.OnRegisterAction(button);

        }

        #region Dependency Properties

        /// <summary>
        /// Called when [is dirty changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void IsDirtyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Every registered save and cancel button is enabled exactly while the part is dirty,
            // as OnRegisterAction set it.
            PersistablePart part = sender as PersistablePart;
            if (part != null)
            {
                foreach (Button button in part.saveCancelButtons)
                    button.IsEnabled = part.IsDirty;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current instance is dirty (i.e. has been modified).
        /// </summary>
        ///<remarks>
        /// Usar bajo criterio para evitar excepciones
        /// </remarks>
        public virtual bool IsDirty
        {
            // Stored as a dependency property so that bindings and IsDirtyChanged react to
            // changes; setting the same value raises no change callback.
            get { return (bool)this.GetValue(IsDirtyProperty); }
            protected set { this.SetValue(IsDirtyProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PersistablePart"/> is use IsDirty property manually.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use is dirty]; otherwise, <c>false</c>.
        /// </value>
        public bool ManualIsDirtyControl
        {
            // When true, setIsDirty does nothing, so only code that sets IsDirty directly changes
            // it.
            get { return (bool)GetValue(ManualIsDirtyControlProperty); }
            set { SetValue(ManualIsDirtyControlProperty, value); }
        }

        /// <summary>
        /// Called when [is manual is dirty changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void isManualIsDirtyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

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

        #region IPersistable Members

        /// <summary>
        /// Saves this instance.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the instance is saved successfully; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool Save()
        {
            return true;
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public virtual void Cancel()
        {
        }

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Notifies the property change.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #endregion

        #region RelayHandlers

        #region CollectionView

        /// <summary>
        /// Handles the DataContextChanged event of the PersistablePart control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private void PersistablePart_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Subscriptions happen only if manual control is off at the moment the data context
            // changes; turning it on later does not remove them.
            if (this.ManualIsDirtyControl == false)
            {

                // A collection view marks the part dirty on any add, remove or replace, and on
                // property changes of the items present now. Items added later get no property
                // handler.
                var newSource = (e.NewValue as ModelCollectionView);
                if (newSource != null)
                {
                    // Handlers attached here are never detached, so an earlier data context keeps
                    // raising dirty notifications after it is replaced.
                    newSource.ObservableList.CollectionChanged += (s, ev) =>
                        {
                            this.setIsDirty(true);
                        };

                    foreach (var item in newSource.ObservableList)
                    {
                        MvvmModelBase mvvmModelBase = item as MvvmModelBase;
                        if (mvvmModelBase != null)
                        {
                            mvvmModelBase.PropertyChanged += Data_PropertyChanged;
                        }
                    }
                }
                else
                {
                    // A single wrapped record is watched through its BusinessObject, not the
                    // wrapper itself.
                    var newDataSource = (e.NewValue as ModelItemViewWrapper);
                    if (newDataSource != null)
                    {
                        MvvmModelBase mvvmModelBase = newDataSource.BusinessObject as MvvmModelBase;
                        if (mvvmModelBase != null)
                        {
                            mvvmModelBase.PropertyChanged += Data_PropertyChanged;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the PropertyChanged event of the Data control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void Data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change marks the part dirty, whatever the property name.
            this.setIsDirty(true);
        }

        #endregion

        #endregion
  
        /// <summary>
        /// Sets the is dirty.
        /// </summary>
        /// <param name="toSet">if set to <c>true</c> [automatic set].</param>
        private void setIsDirty(bool toSet)
        {
            // Checked again here because the handlers stay attached after ManualIsDirtyControl
            // becomes true.
            if (this.ManualIsDirtyControl)
            {
                return;
            }

            // Dependency properties must be set on the UI thread; a change raised on a worker
            // thread is passed to the dispatcher and runs this method again there.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action(() => this.setIsDirty(toSet)));
            }
            else
            {
                // The dirty state is judged from Part.DataProperty, which is not necessarily the
                // DataContext that raised the change.
                var dctx = this.GetValue(Part.DataProperty);

                var mmd = dctx as IMvvmModelBase;

                // A new record that has not been deleted never becomes dirty through edits;
                // existing or deleted records take toSet directly.
                if (mmd != null && (!mmd.IsNew || mmd.IsDeleted))
                {
                    this.IsDirty = toSet;
                }
                else
                {
                    // A data value that is neither a model nor a collection view leaves IsDirty
                    // unchanged.
                    var pr = dctx as ModelCollectionView;
                    if (pr != null)
                    {
                        var dirty = false;

                        // For collections the toSet argument is ignored: the part is dirty only if
                        // at least one item is existing or deleted. For example, a list of three
                        // new items stays clean after an add.
                        foreach (var item in pr.ObservableList)
                        {
                            var m = item as MvvmModelBase;

                            if (m != null)
                            {
                                if (!m.IsNew || m.IsDeleted)
                                {
                                    dirty = true;

                                    break;
                                }
                            }
                        }

                        this.IsDirty = dirty;
                    }
                }
            }
        }

        #endregion
    }
}
