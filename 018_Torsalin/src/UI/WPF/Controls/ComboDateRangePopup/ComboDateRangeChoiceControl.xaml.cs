/*
 * Builds a WPF user control that offers a list of named date periods, sorted into three list
 * boxes, and keeps several bindable selection and date properties in step. When the control is
 * loaded, FillPopupItemList creates the items from a fixed key-to-label table. It then sends each
 * item to lbGeneral, lbQuarter or lbMonth by turning the item's label back into its key and
 * testing that key for special enum names. SelectedRangePopupInterval and RangeInterval mirror
 * each other through their change callbacks, so a binding on either one sees the same value. The
 * save button raises IsButtonSaveClicked and then copies the selection into RangeInterval, while
 * the CLR setters of DateBegin and DateEnd copy into the inner date properties only while
 * IsSelectedRange is true. The item list field stays null until the first Loaded, so code that
 * reads it must run afterwards or allow for null.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Linq;
using Torsalin.MetaData.Configuration.UI.Enums;

namespace Torsalin.UI.WPF.Controls.ComboDateRangePopup
{
    /// <summary>
    /// Interaction logic for ComboDateRangeChoiceControl.xaml
    /// </summary>
    public partial class ComboDateRangeChoiceControl : System.Windows.Controls.UserControl, INotifyPropertyChanged, GenUI.Interfaces.INotifyPropertyChangedExtended
    {
        /// <summary>
        /// Plain string value with an empty default and no change callback, so setting it runs no
        /// logic in this class.
        /// </summary>
        public static readonly DependencyProperty ItemTextProperty = DependencyProperty.Register("ItemText",
            typeof (string), typeof (ComboDateRangeChoiceControl), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Holds a second text value alongside ItemText; it also defaults to empty and has no
        /// callback, so nothing in this class reacts when it changes.
        /// </summary>
        public static readonly DependencyProperty PreviousItemTextProperty =
            DependencyProperty.Register("PreviousItemText", typeof (string), typeof (ComboDateRangeChoiceControl),
                new PropertyMetadata(String.Empty));

        /// <summary>
        /// The selected interval, defaulting to None. Inherits lets nested controls of this same
        /// type pick up the value from an ancestor, and BindsTwoWayByDefault makes bindings write
        /// back without Mode=TwoWay. Its callback pushes each new value into RangeInterval, which
        /// is how the two stay equal.
        /// </summary>
        public static readonly DependencyProperty SelectedRangePopupIntervalProperty =
            DependencyProperty.Register("SelectedRangePopupInterval", typeof (DateTimeRangeType),
                typeof (ComboDateRangeChoiceControl),
                new FrameworkPropertyMetadata(DateTimeRangeType.None,
                                                FrameworkPropertyMetadataOptions.Inherits |
                                                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                                                rangePopupSelectedIntervalChanged));


        /// <summary>
        /// Partner of SelectedRangePopupInterval with the same type, default and options; its
        /// callback writes the new value back into SelectedRangePopupInterval. WPF calls a change
        /// callback only when the effective value actually changes, so the second write finds an
        /// equal value and the exchange stops after one round.
        /// </summary>
        public static DependencyProperty RangeIntervalProperty =
                DependencyProperty.Register("RangeInterval", typeof(DateTimeRangeType),
                typeof(ComboDateRangeChoiceControl),
                new FrameworkPropertyMetadata(DateTimeRangeType.None,
                                                FrameworkPropertyMetadataOptions.Inherits |
                                                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                                                rangeIntervalChanged));

        /// <summary>
        /// Has the same options as the selected interval but no change callback, so it takes no
        /// part in the mirroring and keeps whatever value is assigned to it.
        /// </summary>
        public static readonly DependencyProperty PreviousSelectedRangePopupIntervalProperty =
            DependencyProperty.Register("PreviousSelectedRangePopupInterval", typeof (DateTimeRangeType),
                typeof (ComboDateRangeChoiceControl),
                new FrameworkPropertyMetadata(DateTimeRangeType.None,
                                                FrameworkPropertyMetadataOptions.Inherits |
                                                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Every item built by FillPopupItemList, in build order: the fixed first item, then any
        /// matches from GetItemBoxList. It stays null until the first Loaded, which is why
        /// DoItemSelection reaches it through ?. and why GetItemCation throws
        /// NullReferenceException if it runs earlier.
        /// </summary>
        private List<ListBoxItem> totalPopupItemsList;
       
        /// <summary>
        /// Initializes a new instance of the <see cref="ComboDateRangeChoiceControl"/> class.
        /// </summary>
        public ComboDateRangeChoiceControl()
        {
            // Loads the XAML part and creates the named elements lbGeneral, lbQuarter, lbMonth and
            // the three group boxes; FillPopupItemList uses them, so it can only run after this
            // call.
            this.InitializeComponent();
        }

        private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
        {            
        }

        #region construct popup
        /// <summary>
        /// Handles the Loaded event of the ComboDateRangePopupControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="routedEventArgs">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Fills the lists on every Loaded event. WPF can raise Loaded again when the control
            // is re-attached to the visual tree, and FillPopupItemList clears the list boxes
            // first, so the items are rebuilt rather than added a second time.
            FillPopupItemList();
        }

        /// <summary>
        /// Creates the quarter month collection.
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, string> CreateQuarterMonthCollection()
        {
            // Maps enum member names to display labels: quarters Q1 to Q4 for each year 2010 to
            // 2020 (44 entries), followed by every month of the same years with its Ukrainian
            // month name (132 entries). Keys come from enum ToString, so they are the member
            // names; for example the key "Q3_IN_YEAR_2012" maps to "Q3 2012". Labels must stay
            // unique, because FillPopupItemList looks up a key by its label, and a duplicate key
            // would make this initializer throw ArgumentException. A new dictionary is built on
            // each call.
            return new Dictionary<string, string>
                       {
                           {DateTimeRangeType.Q1_IN_YEAR_2010.ToString(), "Q1 2010"},
                           {DateTimeRangeType.Q2_IN_YEAR_2010.ToString(), "Q2 2010"},
                           {DateTimeRangeType.Q3_IN_YEAR_2010.ToString(), "Q3 2010"},
                           {DateTimeRangeType.Q4_IN_YEAR_2010.ToString(), "Q4 2010"},
                           {DateTimeRangeType.Q1_IN_YEAR_2011.ToString(), "Q1 2011"},
                           {DateTimeRangeType.Q2_IN_YEAR_2011.ToString(), "Q2 2011"},
                           {DateTimeRangeType.Q3_IN_YEAR_2011.ToString(), "Q3 2011"},
                           {DateTimeRangeType.Q4_IN_YEAR_2011.ToString(), "Q4 2011"},
                           {DateTimeRangeType.Q1_IN_YEAR_2012.ToString(), "Q1 2012"},
                           {DateTimeRangeType.Q2_IN_YEAR_2012.ToString(), "Q2 2012"},
                           {DateTimeRangeType.Q3_IN_YEAR_2012.ToString(), "Q3 2012"},
                           {DateTimeRangeType.Q4_IN_YEAR_2012.ToString(), "Q4 2012"},
                           {DateTimeRangeType.Q1_IN_YEAR_2013.ToString(), "Q1 2013"},
                           {DateTimeRangeType.Q2_IN_YEAR_2013.ToString(), "Q2 2013"},
                           {DateTimeRangeType.Q3_IN_YEAR_2013.ToString(), "Q3 2013"},
                           {DateTimeRangeType.Q4_IN_YEAR_2013.ToString(), "Q4 2013"},
                           {DateTimeRangeType.Q1_IN_YEAR_2014.ToString(), "Q1 2014"},
                           {DateTimeRangeType.Q2_IN_YEAR_2014.ToString(), "Q2 2014"},
                           {DateTimeRangeType.Q3_IN_YEAR_2014.ToString(), "Q3 2014"},
                           {DateTimeRangeType.Q4_IN_YEAR_2014.ToString(), "Q4 2014"},
                           {DateTimeRangeType.Q1_IN_YEAR_2015.ToString(), "Q1 2015"},
                           {DateTimeRangeType.Q2_IN_YEAR_2015.ToString(), "Q2 2015"},
                           {DateTimeRangeType.Q3_IN_YEAR_2015.ToString(), "Q3 2015"},
                           {DateTimeRangeType.Q4_IN_YEAR_2015.ToString(), "Q4 2015"},
                           {DateTimeRangeType.Q1_IN_YEAR_2016.ToString(), "Q1 2016"},
                           {DateTimeRangeType.Q2_IN_YEAR_2016.ToString(), "Q2 2016"},
                           {DateTimeRangeType.Q3_IN_YEAR_2016.ToString(), "Q3 2016"},
                           {DateTimeRangeType.Q4_IN_YEAR_2016.ToString(), "Q4 2016"},
                           {DateTimeRangeType.Q1_IN_YEAR_2017.ToString(), "Q1 2017"},
                           {DateTimeRangeType.Q2_IN_YEAR_2017.ToString(), "Q2 2017"},
                           {DateTimeRangeType.Q3_IN_YEAR_2017.ToString(), "Q3 2017"},
                           {DateTimeRangeType.Q4_IN_YEAR_2017.ToString(), "Q4 2017"},
                           {DateTimeRangeType.Q1_IN_YEAR_2018.ToString(), "Q1 2018"},
                           {DateTimeRangeType.Q2_IN_YEAR_2018.ToString(), "Q2 2018"},
                           {DateTimeRangeType.Q3_IN_YEAR_2018.ToString(), "Q3 2018"},
                           {DateTimeRangeType.Q4_IN_YEAR_2018.ToString(), "Q4 2018"},
                           {DateTimeRangeType.Q1_IN_YEAR_2019.ToString(), "Q1 2019"},
                           {DateTimeRangeType.Q2_IN_YEAR_2019.ToString(), "Q2 2019"},
                           {DateTimeRangeType.Q3_IN_YEAR_2019.ToString(), "Q3 2019"},
                           {DateTimeRangeType.Q4_IN_YEAR_2019.ToString(), "Q4 2019"},
                           {DateTimeRangeType.Q1_IN_YEAR_2020.ToString(), "Q1 2020"},
                           {DateTimeRangeType.Q2_IN_YEAR_2020.ToString(), "Q2 2020"},
                           {DateTimeRangeType.Q3_IN_YEAR_2020.ToString(), "Q3 2020"},
                           {DateTimeRangeType.Q4_IN_YEAR_2020.ToString(), "Q4 2020"},
                            {DateTimeRangeType.January2010.ToString(), "Січень 2010"},
                           {DateTimeRangeType.February2010.ToString(), "Лютий 2010"},
                           {DateTimeRangeType.March2010.ToString(), "Березень 2010"},
                           {DateTimeRangeType.April2010.ToString(), "Квітень 2010"},
                           {DateTimeRangeType.May2010.ToString(), "Травень 2010"},
                           {DateTimeRangeType.June2010.ToString(), "Червень 2010"},
                           {DateTimeRangeType.July2010.ToString(), "Липень 2010"},
                           {DateTimeRangeType.August2010.ToString(), "Серпень 2010"},
                           {DateTimeRangeType.September2010.ToString(), "Вересень 2010"},
                           {DateTimeRangeType.October2010.ToString(), "Жовтень 2010"},
                           {DateTimeRangeType.November2010.ToString(), "Листопад 2010"},
                           {DateTimeRangeType.December2010.ToString(), "Грудень 2010"},
                           {DateTimeRangeType.January2011.ToString(), "Січень 2011"},
                           {DateTimeRangeType.February2011.ToString(), "Лютий 2011"},
                           {DateTimeRangeType.March2011.ToString(), "Березень 2011"},
                           {DateTimeRangeType.April2011.ToString(), "Квітень 2011"},
                           {DateTimeRangeType.May2011.ToString(), "Травень 2011"},
                           {DateTimeRangeType.June2011.ToString(), "Червень 2011"},
                           {DateTimeRangeType.July2011.ToString(), "Липень 2011"},
                           {DateTimeRangeType.August2011.ToString(), "Серпень 2011"},
                           {DateTimeRangeType.September2011.ToString(), "Вересень 2011"},
                           {DateTimeRangeType.October2011.ToString(), "Жовтень 2011"},
                           {DateTimeRangeType.November2011.ToString(), "Листопад 2011"},
                           {DateTimeRangeType.December2011.ToString(), "Грудень 2011"},
                           {DateTimeRangeType.January2012.ToString(), "Січень 2012"},
                           {DateTimeRangeType.February2012.ToString(), "Лютий 2012"},
                           {DateTimeRangeType.March2012.ToString(), "Березень 2012"},
                           {DateTimeRangeType.April2012.ToString(), "Квітень 2012"},
                           {DateTimeRangeType.May2012.ToString(), "Травень 2012"},
                           {DateTimeRangeType.June2012.ToString(), "Червень 2012"},
                           {DateTimeRangeType.July2012.ToString(), "Липень 2012"},
                           {DateTimeRangeType.August2012.ToString(), "Серпень 2012"},
                           {DateTimeRangeType.September2012.ToString(), "Вересень 2012"},
                           {DateTimeRangeType.October2012.ToString(), "Жовтень 2012"},
                           {DateTimeRangeType.November2012.ToString(), "Листопад 2012"},
                           {DateTimeRangeType.December2012.ToString(), "Грудень 2012"},
                           {DateTimeRangeType.January2013.ToString(), "Січень 2013"},
                           {DateTimeRangeType.February2013.ToString(), "Лютий 2013"},
                           {DateTimeRangeType.March2013.ToString(), "Березень 2013"},
                           {DateTimeRangeType.April2013.ToString(), "Квітень 2013"},
                           {DateTimeRangeType.May2013.ToString(), "Травень 2013"},
                           {DateTimeRangeType.June2013.ToString(), "Червень 2013"},
                           {DateTimeRangeType.July2013.ToString(), "Липень 2013"},
                           {DateTimeRangeType.August2013.ToString(), "Серпень 2013"},
                           {DateTimeRangeType.September2013.ToString(), "Вересень 2013"},
                           {DateTimeRangeType.October2013.ToString(), "Жовтень 2013"},
                           {DateTimeRangeType.November2013.ToString(), "Листопад 2013"},
                           {DateTimeRangeType.December2013.ToString(), "Грудень 2013"},
                           {DateTimeRangeType.January2014.ToString(), "Січень 2014"},
                           {DateTimeRangeType.February2014.ToString(), "Лютий 2014"},
                           {DateTimeRangeType.March2014.ToString(), "Березень 2014"},
                           {DateTimeRangeType.April2014.ToString(), "Квітень 2014"},
                           {DateTimeRangeType.May2014.ToString(), "Травень 2014"},
                           {DateTimeRangeType.June2014.ToString(), "Червень 2014"},
                           {DateTimeRangeType.July2014.ToString(), "Липень 2014"},
                           {DateTimeRangeType.August2014.ToString(), "Серпень 2014"},
                           {DateTimeRangeType.September2014.ToString(), "Вересень 2014"},
                           {DateTimeRangeType.October2014.ToString(), "Жовтень 2014"},
                           {DateTimeRangeType.November2014.ToString(), "Листопад 2014"},
                           {DateTimeRangeType.December2014.ToString(), "Грудень 2014"},
                           {DateTimeRangeType.January2015.ToString(), "Січень 2015"},
                           {DateTimeRangeType.February2015.ToString(), "Лютий 2015"},
                           {DateTimeRangeType.March2015.ToString(), "Березень 2015"},
                           {DateTimeRangeType.April2015.ToString(), "Квітень 2015"},
                           {DateTimeRangeType.May2015.ToString(), "Травень 2015"},
                           {DateTimeRangeType.June2015.ToString(), "Червень 2015"},
                           {DateTimeRangeType.July2015.ToString(), "Липень 2015"},
                           {DateTimeRangeType.August2015.ToString(), "Серпень 2015"},
                           {DateTimeRangeType.September2015.ToString(), "Вересень 2015"},
                           {DateTimeRangeType.October2015.ToString(), "Жовтень 2015"},
                           {DateTimeRangeType.November2015.ToString(), "Листопад 2015"},
                           {DateTimeRangeType.December2015.ToString(), "Грудень 2015"},
                           {DateTimeRangeType.January2016.ToString(), "Січень 2016"},
                           {DateTimeRangeType.February2016.ToString(), "Лютий 2016"},
                           {DateTimeRangeType.March2016.ToString(), "Березень 2016"},
                           {DateTimeRangeType.April2016.ToString(), "Квітень 2016"},
                           {DateTimeRangeType.May2016.ToString(), "Травень 2016"},
                           {DateTimeRangeType.June2016.ToString(), "Червень 2016"},
                           {DateTimeRangeType.July2016.ToString(), "Липень 2016"},
                           {DateTimeRangeType.August2016.ToString(), "Серпень 2016"},
                           {DateTimeRangeType.September2016.ToString(), "Вересень 2016"},
                           {DateTimeRangeType.October2016.ToString(), "Жовтень 2016"},
                           {DateTimeRangeType.November2016.ToString(), "Листопад 2016"},
                           {DateTimeRangeType.December2016.ToString(), "Грудень 2016"},
                           {DateTimeRangeType.January2017.ToString(), "Січень 2017"},
                           {DateTimeRangeType.February2017.ToString(), "Лютий 2017"},
                           {DateTimeRangeType.March2017.ToString(), "Березень 2017"},
                           {DateTimeRangeType.April2017.ToString(), "Квітень 2017"},
                           {DateTimeRangeType.May2017.ToString(), "Травень 2017"},
                           {DateTimeRangeType.June2017.ToString(), "Червень 2017"},
                           {DateTimeRangeType.July2017.ToString(), "Липень 2017"},
                           {DateTimeRangeType.August2017.ToString(), "Серпень 2017"},
                           {DateTimeRangeType.September2017.ToString(), "Вересень 2017"},
                           {DateTimeRangeType.October2017.ToString(), "Жовтень 2017"},
                           {DateTimeRangeType.November2017.ToString(), "Листопад 2017"},
                           {DateTimeRangeType.December2017.ToString(), "Грудень 2017"},
                           {DateTimeRangeType.January2018.ToString(), "Січень 2018"},
                           {DateTimeRangeType.February2018.ToString(), "Лютий 2018"},
                           {DateTimeRangeType.March2018.ToString(), "Березень 2018"},
                           {DateTimeRangeType.April2018.ToString(), "Квітень 2018"},
                           {DateTimeRangeType.May2018.ToString(), "Травень 2018"},
                           {DateTimeRangeType.June2018.ToString(), "Червень 2018"},
                           {DateTimeRangeType.July2018.ToString(), "Липень 2018"},
                           {DateTimeRangeType.August2018.ToString(), "Серпень 2018"},
                           {DateTimeRangeType.September2018.ToString(), "Вересень 2018"},
                           {DateTimeRangeType.October2018.ToString(), "Жовтень 2018"},
                           {DateTimeRangeType.November2018.ToString(), "Листопад 2018"},
                           {DateTimeRangeType.December2018.ToString(), "Грудень 2018"},
                           {DateTimeRangeType.January2019.ToString(), "Січень 2019"},
                           {DateTimeRangeType.February2019.ToString(), "Лютий 2019"},
                           {DateTimeRangeType.March2019.ToString(), "Березень 2019"},
                           {DateTimeRangeType.April2019.ToString(), "Квітень 2019"},
                           {DateTimeRangeType.May2019.ToString(), "Травень 2019"},
                           {DateTimeRangeType.June2019.ToString(), "Червень 2019"},
                           {DateTimeRangeType.July2019.ToString(), "Липень 2019"},
                           {DateTimeRangeType.August2019.ToString(), "Серпень 2019"},
                           {DateTimeRangeType.September2019.ToString(), "Вересень 2019"},
                           {DateTimeRangeType.October2019.ToString(), "Жовтень 2019"},
                           {DateTimeRangeType.November2019.ToString(), "Листопад 2019"},
                           {DateTimeRangeType.December2019.ToString(), "Грудень 2019"},
                           {DateTimeRangeType.January2020.ToString(), "Січень 2020"},
                           {DateTimeRangeType.February2020.ToString(), "Лютий 2020"},
                           {DateTimeRangeType.March2020.ToString(), "Березень 2020"},
                           {DateTimeRangeType.April2020.ToString(), "Квітень 2020"},
                           {DateTimeRangeType.May2020.ToString(), "Травень 2020"},
                           {DateTimeRangeType.June2020.ToString(), "Червень 2020"},
                           {DateTimeRangeType.July2020.ToString(), "Липень 2020"},
                           {DateTimeRangeType.August2020.ToString(), "Серпень 2020"},
                           {DateTimeRangeType.September2020.ToString(), "Вересень 2020"},
                           {DateTimeRangeType.October2020.ToString(), "Жовтень 2020"},
                           {DateTimeRangeType.November2020.ToString(), "Листопад 2020"},
                           {DateTimeRangeType.December2020.ToString(), "Грудень 2020"}
                       };
        }

        /// <summary>
        /// Gets the item box list.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        private List<ListBoxItem> GetItemBoxList(string name)
        {
            // Keeps the entries whose lowercased key contains the lowercased name, so the match is
            // a substring test, not equality. For example, a name of "Q1" becomes "q1" and matches
            // the eleven keys Q1_IN_YEAR_2010 through Q1_IN_YEAR_2020, giving eleven new items.
            // The item order follows the dictionary's enumeration. A null name throws on ToLower.
            return (from n in CreateQuarterMonthCollection()
                    where n.Key.ToLower().Contains(name.ToLower())
                    select new ListBoxItem
                               {
                                   // Content carries the label and no Tag is set, so the Tag-based
                                   // lookups in DoItemSelection and GetItemCation cannot find
                                   // these items; among the built items, only the fixed first one
                                   // has a Tag. FindResource throws if simpleDataTemplate is not
                                   // in scope, and the as cast leaves the template null if the
                                   // resource is of another type.
                                   Content = n.Value,
                                   ContentTemplate = this.FindResource("simpleDataTemplate") as DataTemplate
                               }).ToList();
        }

        /// <summary>
        /// Gets the name of the group header by.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        private String GetGroupHeaderByName(string name)
        {
            // Expects a lowercased name, because it compares against lowercased enum names and
            // string.Contains is case-sensitive. SPEC_YEAR_Q is tested first because any name
            // containing spec_year_q also contains spec_year and would otherwise get the month
            // header.
            if (name.Contains(DateTimeRangeType.SPEC_YEAR_Q.ToString().ToLower()))
            {
                // The returned texts double as the case labels of the switch in FillPopupItemList;
                // changing one here without changing it there sends the item to lbGeneral.
                return "Поточний, По кварталах";
            }

            // This test also catches names containing spec_year_month, since that text contains
            // spec_year, so such names get this header rather than the next one. In
            // FillPopupItemList this makes no difference, because both headers send the item to
            // lbMonth.
            if (name.Contains(DateTimeRangeType.SPEC_YEAR.ToString().ToLower()))
            {
                return "Поточний, По місяцях";
            }

            if (name.Contains(DateTimeRangeType.SPEC_YEAR_MONTH.ToString().ToLower()))
            {
                return "Місяці поточного кварталу";
            }
            // A name containing none of the three markers yields an empty header, which
            // FillPopupItemList handles through its default case, the general list box.
            return "";
        }

        /// <summary>
        /// Fills the popup item list.
        /// </summary>
        private void FillPopupItemList()
        {
            // Rebuilt from scratch on each call, so the ListBoxItem objects from an earlier Loaded
            // are dropped rather than reused.
            totalPopupItemsList = new List<ListBoxItem>();
            // The one item built by hand: its label is fixed text and its Tag holds the
            // SPEC_YEAR_MONTH name, so it is the item that a Tag lookup for that interval finds.
            totalPopupItemsList.Add(new ListBoxItem
                                        {
                                            Content = "Поточний квартал",
                                            Tag = DateTimeRangeType.SPEC_YEAR_MONTH.ToString(),
                                            ContentTemplate = this.FindResource("simpleDataTemplate") as DataTemplate
                                        });
            // spec year by month
            totalPopupItemsList.AddRange(GetItemBoxList(DateTimeRangeType.SPEC_YEAR.ToString()));
            //spec year by Quarter
            totalPopupItemsList.AddRange(GetItemBoxList(DateTimeRangeType.SPEC_YEAR_Q.ToString()));
            
            // Clearing all three boxes before refilling keeps a repeated Loaded from leaving two
            // copies of each item on screen.
            lbGeneral.Items.Clear();
            lbQuarter.Items.Clear();
            lbMonth.Items.Clear();
            // Built once here for the reverse lookup inside the loop rather than once per item.
            Dictionary<string, string> itemNames = CreateQuarterMonthCollection();
            // Routes each item to exactly one list box by turning its label back into a key and
            // that key into a group header.
            foreach (ListBoxItem p in totalPopupItemsList)
            {
                // Copies Group1 to Group3 into the box headers. Doing it inside the loop repeats
                // the same assignment for every item; since the list always holds at least the
                // fixed first item, the headers are always set. A local value assigned here
                // replaces any binding on Header.
                gbxFirst.Header = Group1;
                gbxSecond.Header = Group2;
                gbxThird.Header = Group3;

                // Finds the entry whose label equals the item's content. When none matches,
                // FirstOrDefault returns a default pair whose Key is null, and ?? turns that into
                // an empty string. Trace for the fixed first item: its label is not among the
                // dictionary's values, so the key is empty, GetGroupHeaderByName returns an empty
                // header and the item lands in lbGeneral.
                var grheader =
                    GetGroupHeaderByName(
                        (itemNames.FirstOrDefault(n => n.Value == p.Content as string).Key ?? string.Empty).ToLower());

                // Matches on the exact header strings returned by GetGroupHeaderByName, so the
                // texts in both places must agree character for character.
                switch (grheader)
                {
                    case "Поточний, По кварталах":
                        lbQuarter.Items.Add(p);
                        break;


                    // Both month headers land in the same box, so it does not matter which of the
                    // two GetGroupHeaderByName returns for a spec_year_month name.
                    case "Поточний, По місяцях":
                    case "Місяці поточного кварталу":
                        lbMonth.Items.Add(p);
                        break;

                    // Empty or unrecognised headers fall through to the general box, which is
                    // where the fixed first item always ends up.
                    default:
                        lbGeneral.Items.Add(p);
                        break;
                       
                }
            }
        }

        #endregion

        #region property popupInterval

        /// <summary>
        /// Gets or sets the item text.
        /// </summary>
        /// <value>
        /// The item text.
        /// </value>
        public string ItemText
        {
            get { return (String)GetValue(ItemTextProperty); }
            // Bindings, styles and XAML set dependency properties through SetValue directly, so
            // code added to a wrapper setter like this one would not run for them.
            set { SetValue(ItemTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the previous item text.
        /// </summary>
        /// <value>
        /// The previous item text.
        /// </value>
        public string PreviousItemText
        {
            get { return (String)GetValue(PreviousItemTextProperty); }
            set { SetValue(PreviousItemTextProperty, value); }
        }

        #endregion

        #region property selected/previous selected interval

        /// <summary>
        /// Gets or sets the range interval.
        /// </summary>
        /// <value>
        /// The range interval.
        /// </value>
        public DateTimeRangeType SelectedRangePopupInterval
        {
            // Unboxes the stored enum; until something sets a value, the registered default None
            // is returned.
            get { return (DateTimeRangeType)GetValue(SelectedRangePopupIntervalProperty); }
            // Assigning a different value runs rangePopupSelectedIntervalChanged, which also
            // updates RangeInterval.
            set { SetValue(SelectedRangePopupIntervalProperty, value); }
        }

        /// <summary>
        /// The same interval seen from the other side of the mirror; assigning a new value runs
        /// rangeIntervalChanged, which copies it into SelectedRangePopupInterval.
        /// </summary>
        public DateTimeRangeType RangeInterval
        {
            get { return (DateTimeRangeType)GetValue(RangeIntervalProperty); }
            set { SetValue(RangeIntervalProperty, value); }
        }


        /// <summary>
        /// Trace: RangeInterval goes from None to Q1_IN_YEAR_2012; this callback sets
        /// SelectedRangePopupInterval to Q1_IN_YEAR_2012, whose callback writes Q1_IN_YEAR_2012
        /// back into RangeInterval. That value is already stored, so no further callback fires. The
        /// cast of sender holds because the property is registered only on this type.
        /// </summary>
        private static void rangeIntervalChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ((ComboDateRangeChoiceControl) sender).SelectedRangePopupInterval =
                (DateTimeRangeType) e.NewValue;
        }

        /// <summary>
        /// Gets or sets the range interval.
        /// </summary>
        /// <value>
        /// The range interval.
        /// </value>
        public DateTimeRangeType PreviousSelectedRangePopupInterval
        {
            // No callback is registered for this property, so assigning it has no side effect
            // inside this class.
            get { return (DateTimeRangeType)GetValue(PreviousSelectedRangePopupIntervalProperty); }
            set { SetValue(PreviousSelectedRangePopupIntervalProperty, value); }
        }
        /// <summary>
        /// Handles the PropertyChanged event of the ComboDateRangePopupControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void rangePopupSelectedIntervalChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // DoItemSelection runs before RangeInterval is updated. It reaches totalPopupItemsList
            // through ?., so a change that arrives before the first Loaded does not throw. The
            // cast of NewValue matches the property's registered type.
            DoItemSelection(sender, (DateTimeRangeType)e.NewValue);
            ((ComboDateRangeChoiceControl)sender).RangeInterval =
                (DateTimeRangeType)e.NewValue;
        }

        #endregion

        #region INotifyPropertyChanged implementation

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Handles the <see cref="E:PropertyChanged" /> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void propertyChanged(String propertyName)
        {
            // Builds the event arguments for the given name; callers pass the property name so
            // listeners can tell which value changed.
            var args = new PropertyChangedEventArgs(propertyName);
            // The null-conditional call reads the delegate once and raises the event only when at
            // least one handler is attached, so raising with no subscribers does nothing.
            PropertyChanged?.Invoke(this, args);
        }

        #endregion

        #region select date rangeInterval

        /// <summary>
        /// Handles the SelectionChanged event of the ComboDateRangePopupControlListBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void ComboDateRangePopupControlListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

		}

        #endregion

        #region group 1 dependency property (additional property)

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        public string Group1
        {
            // Defaults to the by-quarters text. FillPopupItemList copies it into the first group
            // box header, so a change made after the list is filled is not copied again until the
            // list is filled again.
            get { return (String)this.GetValue(Group1Property); }
            set { this.SetValue(Group1Property, value); }
        }

        /// <summary>
        /// The property name determiner
        /// </summary>
        public static readonly DependencyProperty Group1Property =
            DependencyProperty.Register("Group1", typeof(String), typeof(ComboDateRangeChoiceControl),
            new FrameworkPropertyMetadata("По кварталах",
            new PropertyChangedCallback(Group1Changed)));

        /// <summary>
        /// Handles the Changed event of the Group1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void Group1Changed(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion

        #region group 2 dependency property (additional property)

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        public string Group2
        {
            // Defaults to the by-months text and is copied into the second group box header in the
            // same way, at fill time.
            get { return (String)this.GetValue(Group2Property); }
            set { this.SetValue(Group2Property, value); }
        }

        /// <summary>
        /// The property name determiner
        /// </summary>
        public static readonly DependencyProperty Group2Property =
            DependencyProperty.Register("Group2", typeof(String), typeof(ComboDateRangeChoiceControl),
            new FrameworkPropertyMetadata("По місяцях",
            new PropertyChangedCallback(Group2Changed)));

        /// <summary>
        /// Handles the Changed event of the Group2 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void Group2Changed(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion

        #region group 3 dependency property (additional property)

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        public string Group3
        {
            // Defaults to the period text and is copied into the third group box header, the one
            // around the general list, at fill time.
            get { return (String)this.GetValue(Group3Property); }
            set { this.SetValue(Group3Property, value); }
        }

        /// <summary>
        /// The property name determiner
        /// </summary>
        public static readonly DependencyProperty Group3Property =
            DependencyProperty.Register("Group3", typeof(String), typeof(ComboDateRangeChoiceControl),
            new FrameworkPropertyMetadata("Пeріод",
            new PropertyChangedCallback(Group3Changed)));

        /// <summary>
        /// Handles the Changed event of the Group3 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void Group3Changed(object sender, DependencyPropertyChangedEventArgs e)
        {
           

        }

        #endregion



        #region limit the max time of the end date start date

        /// <summary>
        /// Integer setting with a default of 360 and no validate or coerce callback, so any int,
        /// including zero or a negative number, is stored exactly as given.
        /// </summary>
        public static readonly DependencyProperty MaximumDaysRangeProperty =
           DependencyProperty.Register("MaximumDaysRange", typeof(int),
           typeof(ComboDateRangeChoiceControl),
           new FrameworkPropertyMetadata(360,
               MaximumDaysRangeChanged));

        private static void MaximumDaysRangeChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        public int MaximumDaysRange
        {
            // Unboxes to int; the registered type keeps this cast valid for every stored value.
            get { return (int)GetValue(MaximumDaysRangeProperty); }
            set { SetValue(MaximumDaysRangeProperty, value); }
        }

        #endregion
               
        #region the two date time conection

        /// <summary>
        /// Gets or sets the date begin.
        /// </summary>
        /// <value>
        /// The date begin.
        /// </value>
        public DateTime DateBegin
        {
            // Until set, this returns the registration default, a time taken once when the class
            // was initialized, not when this control was created.
            get { return (DateTime)GetValue(DateBeginProperty); }
            set
            {
                // Stores the value first, so DateBegin holds the new date even when the inner copy
                // below is skipped.
                SetValue(DateBeginProperty, value);
                
                // The inner copy follows only while IsSelectedRange is true and only through this
                // setter; a binding or style that writes through SetValue skips it. Example: with
                // IsSelectedRange false, setting DateBegin leaves DateBeginInner at its earlier
                // value, and switching IsSelectedRange to true later does not copy it over.
                if (IsSelectedRange)
                    DateBeginInner = value;
            }
        }

        /// <summary>
        /// Gets or sets the date end.
        /// </summary>
        /// <value>
        /// The date end.
        /// </value>
        public DateTime DateEnd
        {
            get { return (DateTime)GetValue(DateEndProperty); }
            set
            {
                // Same order as in DateBegin: the outer value is stored before the conditional
                // copy.
                SetValue(DateEndProperty, value);
                // Mirrors the DateBegin rule: DateEndInner follows only while IsSelectedRange is
                // true and only when this setter is used.
                if (IsSelectedRange)
                    DateEndInner = value;
            }
        }

        /// <summary>
        /// The default is evaluated once, when the static field is initialized, so every instance
        /// that never sets DateBegin shares that same moment minus 15 minutes. Inherits passes the
        /// value down to nested controls of this type.
        /// </summary>
        public static readonly DependencyProperty DateBeginProperty =
            DependencyProperty.Register("DateBegin", typeof(DateTime), typeof(ComboDateRangeChoiceControl),
            new FrameworkPropertyMetadata(DateTime.Now.AddMinutes(-15),
                FrameworkPropertyMetadataOptions.Inherits,
                DatesValueChanged));

        /// <summary>
        /// Uses the same one-time default rule as DateBegin, so the default range spans about 15
        /// minutes ending near class initialization.
        /// </summary>
        public static readonly DependencyProperty DateEndProperty =
            DependencyProperty.Register("DateEnd", typeof(DateTime), typeof(ComboDateRangeChoiceControl),
            new FrameworkPropertyMetadata(DateTime.Now,
                FrameworkPropertyMetadataOptions.Inherits,
                DatesValueChanged));

        /// <summary>
        /// Inner begin date with the same one-time default; it has no callback and is written by
        /// the DateBegin setter while IsSelectedRange is true.
        /// </summary>
        public static readonly DependencyProperty DateBeginInnerProperty =
            DependencyProperty.Register("DateBeginInner", typeof(DateTime), typeof(ComboDateRangeChoiceControl),
            new FrameworkPropertyMetadata(DateTime.Now.AddMinutes(-15),
                FrameworkPropertyMetadataOptions.Inherits
                ));

        /// <summary>
        /// Inner end date, paired with DateBeginInner; the DateEnd setter writes it under the same
        /// IsSelectedRange condition.
        /// </summary>
        public static readonly DependencyProperty DateEndInnerProperty =
            DependencyProperty.Register("DateEndInner", typeof(DateTime), typeof(ComboDateRangeChoiceControl),
            new FrameworkPropertyMetadata(DateTime.Now,
                FrameworkPropertyMetadataOptions.Inherits
                ));

        /// <summary>
        /// Gets or sets the date begin inner.
        /// </summary>
        /// <value>
        /// The date begin inner.
        /// </value>
        public DateTime DateBeginInner
        {
            get { return (DateTime)GetValue(DateBeginInnerProperty); }
            // Assigning here does not write back to DateBegin, so the copy between outer and inner
            // dates runs one way only.
            set { SetValue(DateBeginInnerProperty, value); }
        }

        /// <summary>
        /// Gets or sets the date end inner.
        /// </summary>
        /// <value>
        /// The date end inner.
        /// </value>
        public DateTime DateEndInner
        {
            get { return (DateTime)GetValue(DateEndInnerProperty); }
            // Like DateBeginInner, assigning here leaves DateEnd unchanged.
            set { SetValue(DateEndInnerProperty, value); }
        }

        /// <summary>
        /// Handles the DatesValueChanged event of the ComboDateRangePopupControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void DatesValueChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion
        #region item names for certain range types choosing

        /// <summary>
        /// The default list is one instance, created when the class is initialized and shared by
        /// every control that does not set its own. Adding to ItemNames on one such control
        /// therefore changes what the others see. WPF treats only the assignment of a different
        /// list as a change; adding items to the same list raises no property change.
        /// </summary>
        public static readonly DependencyProperty ItemNamesProperty =
            DependencyProperty.Register("ItemNames", typeof(List<string>), typeof(ComboDateRangeChoiceControl),
            new PropertyMetadata(new List<string>()));

        /// <summary>
        /// Gets or sets the list of item names.
        /// </summary>
        public List<string> ItemNames
        {
            // Returns the stored list reference itself, so callers that modify it modify the
            // stored value.
            get { return (List<string>)GetValue(ItemNamesProperty); }
            set { SetValue(ItemNamesProperty, value); }
            
        }

        #endregion
        #region select dates rangeInterval

        #region data context for the COMBO selection rangeInterval

        /// <summary>
        /// Handles the Click event of the ButtonBase control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // The flag is set before RangeInterval is assigned, so it is already true while the
            // interval change travels through the mirroring callbacks.
            IsButtonSaveClicked = true;
            // The mirroring normally keeps RangeInterval equal to SelectedRangePopupInterval
            // already, and WPF raises no change callback for an equal value, so this assignment
            // usually triggers nothing beyond storing the value.
            RangeInterval = this.SelectedRangePopupInterval;

		}

        #endregion

        #region isSelectedRange dependency property

        /// <summary>
        /// Boolean defaulting to false that decides whether the DateBegin and DateEnd setters copy
        /// into the inner dates; it binds two-way by default, so a bound source receives UI
        /// changes.
        /// </summary>
        public static readonly DependencyProperty IsSelectedRangeProperty =
            DependencyProperty.Register("IsSelectedRange", typeof(bool), typeof(ComboDateRangeChoiceControl),
            new FrameworkPropertyMetadata(false,
                FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                IsSelectedRangeChanged));

        public bool IsSelectedRange
        {
            get { return (bool)GetValue(IsSelectedRangeProperty); }
            // Changing this flag copies no dates by itself; only DateBegin and DateEnd assignments
            // made afterwards are affected.
            set { SetValue(IsSelectedRangeProperty, value); }
        }

        /// <summary>
        /// Wrapper for IsChangedByUserProperty, which is declared further down. Static field
        /// initializers run in text order, but this property is read only when the wrapper is
        /// called, after all registrations have finished.
        /// </summary>
        public bool IsChangedByUser
        {
            get { return (bool)GetValue(IsChangedByUserProperty); }
            set { SetValue(IsChangedByUserProperty, value); }
        }

        /// <summary>
        /// Handles the Changed event of the IsChangedByUser control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void IsChangedByUserChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void FillOutputElements()
        {
        }

        /// <summary>
        /// Handles the Changed event of the IsSelectedRange control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void IsSelectedRangeChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }


        /// <summary>
        /// Does the item selection.
        /// </summary>
        /// <param name="sen">The sen.</param>
        /// <param name="interval">The interval.</param>
        private static void DoItemSelection(object sen, DateTimeRangeType interval)
        {
            ((ComboDateRangeChoiceControl)sen).totalPopupItemsList?.FirstOrDefault(t => interval.ToString() == (string)t.Tag);
        }

        /// <summary>
        /// Gets the item cation.
        /// </summary>
        /// <param name="sen">The sen.</param>
        /// <param name="interval">The interval.</param>
        /// <returns></returns>
        private static String GetItemCation(object sen, DateTimeRangeType interval)
        {
            // For the listed special intervals, returns the Content of the item whose Tag equals
            // the interval name. First throws InvalidOperationException when no item has that Tag,
            // and the call throws NullReferenceException before the list is built. Any other
            // interval returns its bare enum name; for example Q2_IN_YEAR_2015 gives
            // "Q2_IN_YEAR_2015", not the label "Q2 2015" from CreateQuarterMonthCollection.
            return interval == DateTimeRangeType.None || interval == DateTimeRangeType.SelectedRange || interval == DateTimeRangeType.CurrentWeek
                || interval == DateTimeRangeType.CurrentDay || interval == DateTimeRangeType.DayBeforeYesterday ||
                    interval == DateTimeRangeType.FromBegin || interval == DateTimeRangeType.RecentDay || interval == DateTimeRangeType.RecentHour
                    || interval == DateTimeRangeType.CurrentQuarter || interval == DateTimeRangeType.CurrentYear || interval == DateTimeRangeType.CurrentMonth
                    || interval == DateTimeRangeType.Yesterday || interval == DateTimeRangeType.LastMonth || interval == DateTimeRangeType.LastWeek
                    ? ((ComboDateRangeChoiceControl)sen).totalPopupItemsList.First(t => interval.ToString() == (string)t.Tag).Content as string
                    : interval.ToString();
        }

        #endregion

        #region IsChangedByUser dependency property

        /// <summary>
        /// Boolean flag defaulting to false and inherited by nested controls of this type. Unlike
        /// IsSelectedRange it does not bind two-way by default, so a binding that must write back
        /// needs Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty IsChangedByUserProperty =
            DependencyProperty.Register("IsChangedByUser", typeof(bool), typeof(ComboDateRangeChoiceControl),
            new FrameworkPropertyMetadata(false,
                FrameworkPropertyMetadataOptions.Inherits,
                IsChangedByUserChanged));

        #endregion

        #region IsButtonSaveClicked dependency property

        /// <summary>
        /// Set by the save button handler. It is inherited down the tree and has no callback, so it
        /// acts as a stored flag that others read.
        /// </summary>
        public static readonly DependencyProperty IsButtonSaveClickedProperty =
            DependencyProperty.Register("IsButtonSaveClicked", typeof(bool), typeof(ComboDateRangeChoiceControl),
            new FrameworkPropertyMetadata(false,
                FrameworkPropertyMetadataOptions.Inherits));

        public bool IsButtonSaveClicked
        {
            get { return (bool)GetValue(IsButtonSaveClickedProperty); }
            // As with the other wrappers, a binding on IsButtonSaveClicked bypasses this setter
            // and calls SetValue directly.
            set { SetValue(IsButtonSaveClickedProperty, value); }
        }

        #endregion

       
        #endregion
        #region event handlers

        /// <summary>
        /// Handles the Loaded event of the FrameworkContentElement control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>

        private void FrameworkContentElement_OnLoaded(object sender, RoutedEventArgs e)
        {
            
        }
        public event GenUI.Interfaces.PropertyChangedExtendedEventHandler PropertyChangedExtended
        {
            add
            {
            }

            remove
            {
            }
        }
        protected virtual void propertyChangedExtended(string propertyName, object oldvalue, object newValue)
        {
        }
        #endregion
    }
}
