/*
 * A subscriber tree node that raises PropertyChanged only when its check state, text or id
 * actually changes, and holds its child nodes in an observable collection. ParentNode is a plain
 * link that the class itself never sets or notifies about.
 */
using System;
using System.ComponentModel;
using Torsalin.UI.WPF.Annotations;
using Torsalin.Common.Collections;   
using Torsalin.MetaData.Configuration.Part;
using Torsalin.GenUI.Controls;
using Torsalin.UI.Notification.ViewModel;
using Torsalin.GenUI.Enums;

namespace Torsalin.UI.Notification
{
    public class SubscribersNode : INotifyPropertyChanged
    {
        #region Private Fields

        private readonly NotifyPropertyChangedObservableCollection<SubscribersNode> _nodes;
        private SubscribersNode _parentNode;
        private bool _isChecked;
        private string _text;
        private Guid _id;
        private PropertyChangedEventHandler _propertyChanged;

        #endregion        

        public SubscribersNode()
        {
            // Each constructor creates the child collection once; the field is readonly, so
            // bindings to Nodes keep the same instance.
            _nodes = new NotifyPropertyChangedObservableCollection<SubscribersNode>();
        }

        /// <summary>
        /// Constructor. Creates SubscribersNode with passed Id.
        /// </summary>
        /// <param name="id">Id that will be added to SubscribersNode</param>
        public SubscribersNode(Guid id)
        {
            // The field is set directly, so no PropertyChanged is raised for the initial id.
            _id = id;
            _nodes = new NotifyPropertyChangedObservableCollection<SubscribersNode>();
        }

        #region Public Properties

        public NotifyPropertyChangedObservableCollection<SubscribersNode> Nodes
        {
            get { return _nodes; }
        }

        public SubscribersNode ParentNode
        {
            get { return _parentNode; }
            // Adding this node to another node's Nodes does not assign this; it changes only
            // through this setter, and raises no event.
            set { _parentNode = value; }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                // Equal values raise nothing: setting IsChecked to true twice raises one IsChecked
                // event.
                if (value != _isChecked)
                {
                    _isChecked = value;
                    OnPropertyChanged("IsChecked");
                }
            }
        }

        public string Text
        {
            get { return _text; }
            set
            {
                // String != compares contents, so assigning an equal but separate string raises no
                // event.
                if (value != _text)
                {
                    _text = value;
                    OnPropertyChanged("Text");
                }
            }
        }

        public Guid Id
        {
            get { return _id; }
            set
            {
                if (value != _id)
                {
                    _id = value;
                    OnPropertyChanged("Id");
                }
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged
        {
            // Handlers are stored in a private delegate, which OnPropertyChanged invokes.
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the delegate is null and nothing is raised.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
