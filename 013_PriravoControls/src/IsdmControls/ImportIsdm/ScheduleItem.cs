/*
 * Holds one bindable start time plus a string Id that is taken from a static counter shared by all
 * instances. Each new instance increments the counter, so the first gets "1", the second "2", and
 * so on, and ScheduleControl uses this Id to find the item behind a remove button. Both setters
 * raise PropertyChanged only when the value actually changes.
 */
using System;
using System.ComponentModel;
using JetBrains.Annotations;

namespace Priravo.Controls.IsdmControls.ImportIsdm
{
    public class ScheduleItem : INotifyPropertyChanged
    {
        private static int number;

        private DateTime time;
        private string id;

        public ScheduleItem(DateTime time)
        {
            this.Time = time;
            // The counter is never reset, so Ids keep rising across every control in the process.
            number++;
            this.Id = number.ToString();
        }

        public DateTime Time
        {
            get { return time; }
            set
            {
                if (value.Equals(time)) return;
                time = value;
                RaisePropertyChanged("Time");
            }
        }

        public string Id
        {
            get { return id; }
            set
            {
                if (value == id) return;
                id = value;
                RaisePropertyChanged("Id");
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        private void RaisePropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion
    }
}
