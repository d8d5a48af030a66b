/*
 * Edits a weekly schedule made of seven day-of-week checkboxes and a list of start times
 * (ScheduleItem) shown in ctrTimesList. SetSchedule parses a string of brace-delimited entries
 * into checkbox states and time items. GetSheduleString builds the same format back from the
 * current state, and GetSheduleObject hands that string to ScheduleParser.ToSchedule. User edits
 * after load set IsDirty, MaxScheduleCount caps the number of times by disabling the add button,
 * and failures are logged and rethrown as UIException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Markup;
using Torsalin.Common.Scheduling;
using Torsalin.Exceptions;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;

namespace Priravo.Controls.IsdmControls.ImportIsdm
{
    /// <summary>
    /// Interaction logic for ScheduleControl.xaml
    /// </summary>
    public partial class ScheduleControl : IPersistable
    {
        /// <summary>
        /// True only while SetSchedule runs, so day_Checked ignores the checkbox changes that
        /// parsing makes.
        /// </summary>
        private bool isLoadingData = false;
        #region DependencyProperty

        public static readonly DependencyProperty EnabledScheduleProperty = DependencyProperty.Register(
            "EnabledSchedule", typeof (bool), typeof (ScheduleControl), new PropertyMetadata(default(bool)));

        /// <summary>
        /// State the add button takes while the item count is below MaxScheduleCount;
        /// RemoveScheduleItem and CheckBoxIsEnabledChanged apply it.
        /// </summary>
        public bool EnabledSchedule
        {
            get { return (bool) GetValue(EnabledScheduleProperty); }
            set { SetValue(EnabledScheduleProperty, value); }
        }
        
        public static readonly DependencyProperty IsDirtyProperty = DependencyProperty.Register(
            "IsDirty", typeof (bool), typeof (ScheduleControl), new PropertyMetadata(default(bool)));

        /// <summary>
        /// Set to true by user edits after the control has loaded; nothing in this class sets it
        /// back to false.
        /// </summary>
        public bool IsDirty
        {
            get { return (bool) GetValue(IsDirtyProperty); }
            set { SetValue(IsDirtyProperty, value); }
        }

        public static readonly DependencyProperty VisibleControlButtonProperty = DependencyProperty.Register(
            "VisibleControlButton", typeof (Visibility), typeof (ScheduleControl), new PropertyMetadata(default(Visibility)));

        public Visibility VisibleControlButton
        {
            get { return (Visibility) GetValue(VisibleControlButtonProperty); }
            set { SetValue(VisibleControlButtonProperty, value); }
        }

        public static readonly DependencyProperty MaxScheduleCountProperty = DependencyProperty.Register(
            "MaxScheduleCount", typeof (int), typeof (ScheduleControl), new PropertyMetadata(default(int)));

        /// <summary>
        /// Upper bound on the number of start times; the default zero means no limit, because every
        /// check tests MaxScheduleCount != 0 first.
        /// </summary>
        public int MaxScheduleCount
        {
            get { return (int) GetValue(MaxScheduleCountProperty); }
            set { SetValue(MaxScheduleCountProperty, value); }
        }


        #endregion

        /// <summary>
        /// Backing store for the time list and also its ItemsSource; the constructor guarantees it
        /// starts with one item.
        /// </summary>
        private readonly List<ScheduleItem> scheduleItems = new List<ScheduleItem>();

        public ScheduleControl()
            : base()
        {
            InitializeComponent();
            AddScheduleItems(DateTime.Now);
        }

        private void ctrAddBtn_Click(object sender, RoutedEventArgs e)
        {
            AddScheduleItems(DateTime.Now);
        }

        private void ctrRemoveBtn_Click(object sender, RoutedEventArgs e)
        {
            RemoveScheduleItem(sender);
        }

        private void RemoveAllScheduleItem()
        {
            try
            {
                if (scheduleItems == null)
                {
                    return;
                }

                // Walking from the end keeps the remaining indices valid while the list shrinks.
                for (var i = scheduleItems.Count - 1; i >= 0; i--)
                {
                    scheduleItems.Remove(scheduleItems[i]);
                }

                // List<T> raises no change notifications, so the ItemsControl is refreshed by hand
                // after every change to scheduleItems.
                ctrTimesList.ItemsSource = scheduleItems;
                ctrTimesList.Items.Refresh();
            }
            catch (UIException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new UIException(ex.Message);
            }
        }

        private void RemoveScheduleItem(object sender)
        {
            try
            {
                // The last remaining start time cannot be removed, so the list never becomes empty
                // through the UI.
                if (scheduleItems.Count <= 1)
                {
                    return;
                }

                var ctrl = sender as Button;
                if (ctrl == null)
                {
                    return;
                }

                // Each remove button's Tag carries the Id of its row's ScheduleItem, which is
                // matched against ScheduleItem.Id.
                var btnId = ctrl.Tag.ToString();
                var schedItem = scheduleItems.Where(x => x.Id == btnId).FirstOrDefault();
                if (schedItem == null)
                {
                    return;
                }

                // Unsubscribe so that a removed item can no longer mark the control dirty.
                schedItem.PropertyChanged -= ScheduleItem_PropertyChanged;

                scheduleItems.Remove(schedItem);
                ctrTimesList.ItemsSource = scheduleItems;
                ctrTimesList.Items.Refresh();

                // Dropping below the cap re-enables adding, but only as far as EnabledSchedule
                // allows.
                if (MaxScheduleCount != 0 && scheduleItems.Count < MaxScheduleCount)
                {
                    ctrAddBtn.IsEnabled = EnabledSchedule;
                }
            }
            catch (UIException)
            {
                throw;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                throw new UIException(ex.Message);
            }
        }

        private void AddScheduleItems(DateTime dateTime)
        {
            try
            {
                var schedItem = new ScheduleItem(dateTime);
                // Subscribing after construction means the Time set inside the ScheduleItem
                // constructor does not mark the control dirty.
                schedItem.PropertyChanged += ScheduleItem_PropertyChanged;
                scheduleItems.Add(schedItem);
                ctrTimesList.ItemsSource = scheduleItems;
                ctrTimesList.Items.Refresh();

                // Reaching the cap exactly disables the add button; for example, with
                // MaxScheduleCount 3, the third added item turns it off.
                if (MaxScheduleCount != 0 && scheduleItems.Count == MaxScheduleCount)
                {
                    ctrAddBtn.IsEnabled = false;
                }
            }
            catch (UIException)
            {
                throw;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                throw new UIException(ex.Message);
            }
        }

        private void ScheduleItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (IsLoaded)
                IsDirty = true;
        }

        public void SetSchedule(string schedule)
        {
            try
            {
                isLoadingData = true;

                // Existing times are cleared first, so the parsed times replace the list rather
                // than extend it.
                RemoveAllScheduleItem();

                if (string.IsNullOrEmpty(schedule) == true)
                {
                    // Null or empty input yields one start time at 09:00 today, and the day
                    // checkboxes keep their current state.
                    var time = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 9, 0, 0);
                    AddScheduleItems(time);
                }
                else
                {
                    // Splitting "{Weekly; Days='1,5'; StartTime='9:00:00'}; {...}" on '{' gives an
                    // empty first piece, which is skipped, followed by one piece per entry.
                    var scheduleArray = schedule.Split('{');
                    foreach (string scheduleItem in scheduleArray)
                    {
                        if (scheduleItem.Trim().Length == 0)
                        {
                            continue;
                        }
                
                        // Text from the last '}' onward, such as the trailing "; " separator, is
                        // dropped before splitting the entry on ';'.
                        var schedItem = scheduleItem.Substring(0, scheduleItem.LastIndexOf('}'));
                        var itemArray = schedItem.Split(';');

                        // Reset for each entry, so within one entry only the first Days part is
                        // applied.
                        bool isDaysCompleted = false;
                        foreach (var item in itemArray)
                        {
                            if (item.Contains("Days") && !isDaysCompleted)
                            {
                                // The index is taken on the untrimmed part and applied to the
                                // trimmed one. For " Days='1,5'", '=' is at 5, and Substring(5, 5)
                                // of "Days='1,5'" gives "'1,5'", which is then trimmed to "1,5".
                                var startIndex = item.LastIndexOf('=');
                                var array = item.Trim().Substring(startIndex, item.Length - startIndex - 1).Trim('\'', ' ').
                                    Split(',');

                                // Each Days part clears all seven boxes first, so with several
                                // entries the last entry's days are what remain checked.
                                ctrMondayChk.IsChecked = false;
                                ctrTuesdayChk.IsChecked = false;
                                ctrWednesdayChk.IsChecked = false;
                                ctrThursdayChk.IsChecked = false;
                                ctrFridayChk.IsChecked = false;
                                ctrSaturdayChk.IsChecked = false;
                                ctrSundayChk.IsChecked = false;

                                foreach (var dayStr in array)
                                {
                                    if (dayStr.Trim().Length == 0)
                                        continue;
                                    

                                    // Values follow DayOfWeek numbering, from Sunday 0 and Monday
                                    // 1 through Saturday 6; any other value is ignored.
                                    if (dayStr == ((int)DayOfWeek.Monday).ToString()) ctrMondayChk.IsChecked = true;
                                    else
                                        if (dayStr == ((int)DayOfWeek.Tuesday).ToString()) ctrTuesdayChk.IsChecked = true;
                                    else
                                        if (dayStr == ((int)DayOfWeek.Wednesday).ToString()) ctrWednesdayChk.IsChecked = true;
                                    else
                                        if (dayStr == ((int)DayOfWeek.Thursday).ToString()) ctrThursdayChk.IsChecked = true;
                                    else
                                        if (dayStr == ((int)DayOfWeek.Friday).ToString()) ctrFridayChk.IsChecked = true;
                                    else
                                        if (dayStr == ((int)DayOfWeek.Saturday).ToString()) ctrSaturdayChk.IsChecked = true;
                                    else
                                        if (dayStr == ((int)DayOfWeek.Sunday).ToString()) ctrSundayChk.IsChecked = true;
                                }

                                isDaysCompleted = true;
                            }
                            else if (item.Contains("StartTime"))
                            {
                                var startIndex = item.LastIndexOf('=');
                                var startTime = item.Trim().Substring(startIndex, item.Length - startIndex - 1).Trim('\'', ' ');
                                DateTime result;
                                // A time that cannot be parsed falls back to the current moment
                                // instead of failing the whole load.
                                if (!DateTime.TryParse(startTime, out result))
                                    result = DateTime.Now;
                                AddScheduleItems(result);
                            }
                        }
                    }
                }
            }
            catch (UIException)
            {
                throw;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                throw new UIException(ex.Message);
            }
            finally
            {
                isLoadingData = false;
            }
        }

        /// <summary>
        /// Returns null when there are no times or no day is checked; otherwise it returns one
        /// "{Weekly; Days=...; StartTime=...}" entry per time, all sharing the same days.
        /// </summary>
        public string GetSheduleString()
        {
            if (scheduleItems.Count == 0)
                return null;

            string schedTime = null;

            try
            {
                string weeklyDays = null;

                if (ctrMondayChk.IsChecked == true)
                    weeklyDays += (int) DayOfWeek.Monday + ",";
                if (ctrTuesdayChk.IsChecked == true)
                    weeklyDays += (int)DayOfWeek.Tuesday + ",";
                if (ctrWednesdayChk.IsChecked == true)
                    weeklyDays += (int)DayOfWeek.Wednesday + ",";
                if (ctrThursdayChk.IsChecked == true)
                    weeklyDays += (int)DayOfWeek.Thursday + ",";
                if (ctrFridayChk.IsChecked == true)
                    weeklyDays += (int)DayOfWeek.Friday + ",";
                if (ctrSaturdayChk.IsChecked == true)
                    weeklyDays += (int)DayOfWeek.Saturday + ",";
                // Sunday is appended last and without a comma, so choosing every day gives
                // "1,2,3,4,5,6,0".
                if (ctrSundayChk.IsChecked == true)
                    weeklyDays += (int)DayOfWeek.Sunday;

                if (weeklyDays == null)
                    return null;

                // For example, Monday and Friday give "1,5,", which is trimmed to "1,5".
                weeklyDays = weeklyDays.TrimEnd(',');

                var scheduleType = string.Format("Weekly; Days='{0}';", weeklyDays);

                foreach (var scheduleItem in scheduleItems)
                {
                    // The doubled braces are literal braces in string.Format. With times 9:00 and
                    // 18:30 this yields " {Weekly; Days='1,5'; StartTime='9:00:00'}; {...};",
                    // using the current culture's long time format.
                    schedTime += string.Format(" {{" + scheduleType + " StartTime='{0}'}};", scheduleItem.Time.ToLongTimeString());
                }

                // Stripping the leading space and the final ';' produces the exact layout that
                // SetSchedule parses back.
                schedTime = schedTime.Trim();
                schedTime = schedTime.TrimEnd(';');
            }
            catch (UIException)
            {
                throw;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                throw new UIException(ex.Message);
            }

            return schedTime;
        }

        public List<ISchedule> GetSheduleObject()
        {
            List<ISchedule> schedule = null;

            try
            {
                string scheduleStr = GetSheduleString();
                if (scheduleStr == null)
                    return null;

                // The result is null whenever GetSheduleString returns null.
                schedule = ScheduleParser.ToSchedule(scheduleStr);
            }
            catch (UIException)
            {
                throw;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                throw new UIException(ex.Message);
            }

            return schedule;
        }

        public List<ScheduleItem> GetScheduleItems()
        {
            // Returns the internal list itself, so changes made by a caller bypass the button and
            // refresh logic.
            return scheduleItems;
        }

        public bool Save()
        {
            throw new NotSupportedException();
        }

        public void Cancel()
        {
            throw new NotSupportedException();
        }

        private void day_Checked(object sender, RoutedEventArgs e)
        {
            // Skipped before load and during SetSchedule, so only user clicks set IsDirty.
            if(!this.IsLoaded)
                return;
            if (isLoadingData)
                return;
            
                IsDirty = true;
                
        }

        private void CheckBoxIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Recomputes the add button whenever a checkbox's IsEnabled changes: off at the cap,
            // EnabledSchedule below it, and left untouched when MaxScheduleCount is zero.
            if (MaxScheduleCount != 0 && scheduleItems.Count == MaxScheduleCount)
            {
                ctrAddBtn.IsEnabled = false;
            }

            if (MaxScheduleCount != 0 && scheduleItems.Count < MaxScheduleCount)
            {
                ctrAddBtn.IsEnabled = EnabledSchedule;
            }
        }
    }
}
