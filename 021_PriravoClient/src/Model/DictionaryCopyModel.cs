/*
 * Holds one dictionary's copy settings for a bindable list: its object definition, whether the
 * user picked it for copying, whether copying is allowed, and whether it already exists in the
 * destination year. Copy and CanCopy raise PropertyChanged only when the value really changes.
 * ExistsInDestYear raises it on every assignment.
 */
using System;
using System.ComponentModel;
using Torsalin.MetaData.Configuration.DOD;

namespace Priravo.Client.Model
{
    public class DictionaryCopyModel : INotifyPropertyChanged
    {
        private bool copy;
        private bool canCopy;
        private bool existsInDestYear;
        public bool Copy
        {
            get { return copy; }
            set
            {
                // Skipping equal values stops two-way bindings from re-raising the event in a
                // loop.
                if (value.Equals(copy)) { return; }

                copy = value;
                RaisePropertyChanged("Copy");
            }
        }
        public bool CanCopy
        {
            get { return canCopy; }
            set
            {
                if (value.Equals(canCopy)) { return; }

                canCopy = value;
                RaisePropertyChanged("CanCopy");
            }
        }

        public bool ExistsInDestYear
        {
            get { return existsInDestYear; }
            set
            {
                // No equality check here, so assigning the same value still notifies listeners.
                existsInDestYear = value;
                RaisePropertyChanged("ExistsInDestYear");
            }
        }

        public ObjectDefinition Dod { get; set; }
        public int SourceYear { get; set; }
        public bool Required { get; private set; }


        public DictionaryCopyModel(ObjectDefinition dod, bool required)
        { 
            Dod = dod;
            // Defaults to the year before the current local year; callers may overwrite it.
            SourceYear = DateTime.Now.Year - 1;
            Required = required;
        }

        internal void RaisePropertyChanged(string propName)
        {
            // With no subscribers the event is null, so this check avoids a
            // NullReferenceException.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
