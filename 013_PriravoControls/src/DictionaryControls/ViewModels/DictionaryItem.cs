using System.Collections.Generic;
using System.ComponentModel;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
    /// <summary>
    /// Node of the dictionaries tree: a group (no Data) or a dictionary whose Data is an editor name
    /// or an assembly-qualified type name, as Type says.
    /// </summary>
    public class DictionaryItem : INotifyPropertyChanged
    {
        bool isSelected;
        bool isExpanded;

        public DictionaryItem()
        {
            Items = new List<DictionaryItem>();
        }

        public string Caption { get; set; }
        public string Image { get; set; }
        public string Data { get; set; }
        public string Type { get; set; }
        /// <summary>Dirty flag of the opened dictionary as "True" or "False".</summary>
        public string ExtraData { get; set; }
        public List<DictionaryItem> Items { get; private set; }

        public bool IsSelected
        {
            get { return isSelected; }
            set { isSelected = value; OnPropertyChanged("IsSelected"); }
        }

        public bool IsExpanded
        {
            get { return isExpanded; }
            set { isExpanded = value; OnPropertyChanged("IsExpanded"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string name)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(name));
        }
    }
}
