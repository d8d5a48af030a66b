using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;

namespace Priravo.Controls.IsdmControls.ImportIsdm
{
    /// <summary>
    /// Выбор субъектов (по федеральным округам) и видов данных для загрузки из ИСДМ.
    /// </summary>
    public partial class SelectSubjectControl : UserControl
    {
        #region DependencyProperty

        public static readonly DependencyProperty IsDirtyProperty = DependencyProperty.Register(
            "IsDirty", typeof(bool), typeof(SelectSubjectControl), new PropertyMetadata(default(bool)));

        public bool IsDirty
        {
            get { return (bool)GetValue(IsDirtyProperty); }
            set { SetValue(IsDirtyProperty, value); }
        }

        public static readonly DependencyProperty EnabledDownloadFiresProperty = DependencyProperty.Register(
            "EnabledDownloadFires", typeof(bool), typeof(SelectSubjectControl), new PropertyMetadata(true));

        public bool EnabledDownloadFires
        {
            get { return (bool)GetValue(EnabledDownloadFiresProperty); }
            set { SetValue(EnabledDownloadFiresProperty, value); }
        }

        public static readonly DependencyProperty DownloadFiresProperty = DependencyProperty.Register(
            "DownloadFires", typeof(bool), typeof(SelectSubjectControl), new PropertyMetadata(default(bool), DirtyChanged));

        public bool DownloadFires
        {
            get { return (bool)GetValue(DownloadFiresProperty); }
            set { SetValue(DownloadFiresProperty, value); }
        }

        public static readonly DependencyProperty DownloadDetailFiresProperty = DependencyProperty.Register(
            "DownloadDetailFires", typeof(bool), typeof(SelectSubjectControl), new PropertyMetadata(default(bool), DirtyChanged));

        public bool DownloadDetailFires
        {
            get { return (bool)GetValue(DownloadDetailFiresProperty); }
            set { SetValue(DownloadDetailFiresProperty, value); }
        }

        public static readonly DependencyProperty DownloadMeteoProperty = DependencyProperty.Register(
            "DownloadMeteo", typeof(bool), typeof(SelectSubjectControl), new PropertyMetadata(default(bool), DirtyChanged));

        public bool DownloadMeteo
        {
            get { return (bool)GetValue(DownloadMeteoProperty); }
            set { SetValue(DownloadMeteoProperty, value); }
        }

        public static readonly DependencyProperty DownloadMeteoForecastProperty = DependencyProperty.Register(
            "DownloadMeteoForecast", typeof(bool), typeof(SelectSubjectControl), new PropertyMetadata(default(bool), DirtyChanged));

        public bool DownloadMeteoForecast
        {
            get { return (bool)GetValue(DownloadMeteoForecastProperty); }
            set { SetValue(DownloadMeteoForecastProperty, value); }
        }

        #endregion

        /// <summary>
        /// Округа с субъектами за выбранный год.
        /// </summary>
        public ObservableCollection<SubjectNode> Subjects { get; private set; }

        public SelectSubjectControl()
        {
            Subjects = new ObservableCollection<SubjectNode>();
            InitializeComponent();
            // The tree of the current year is loaded when the control is shown; the import page
            // reloads it when the year of its period changes.
            Loaded += (s, e) =>
            {
                if (Subjects.Count > 0 || DesignerProperties.GetIsInDesignMode(this))
                    return;
                try { UpdateData(DateTime.Now); }
                catch (UIException ex) { RC.Get<ILog>().Error(ex); }
            };
        }

        private static void DirtyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SelectSubjectControl)d).IsDirty = true;
        }

        /// <summary>
        /// Загружает субъекты года date; отмеченные ранее коды остаются отмеченными.
        /// </summary>
        public void UpdateData(DateTime date)
        {
            try
            {
                var context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                    return;
                short year = (short)date.Year;
                var checkedCodes = new HashSet<string>(SubjectNode.CheckedCodes(Subjects));
                var ters = context.GetList<Ter>(q => q.Include("Okrug").Where(x => x.Year == year).OrderBy(x => x.ter1)).ToList();
                Subjects.Clear();
                foreach (var node in SubjectNode.Build(ters, checkedCodes))
                    Subjects.Add(node);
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

        /// <summary>
        /// Коды выбранных субъектов.
        /// </summary>
        public SubjectsData GetImportData()
        {
            return new SubjectsData { Subjects = string.Join(",", SubjectNode.CheckedCodes(Subjects)) };
        }

        private void SubjectCheckBox_Click(object sender, RoutedEventArgs e)
        {
            IsDirty = true;
        }
    }

    /// <summary>
    /// Выбранные для загрузки субъекты: коды через запятую.
    /// </summary>
    public class SubjectsData
    {
        public string Subjects { get; set; }
    }

    /// <summary>
    /// Узел дерева субъектов: округ (Code == null) или субъект. Отметка округа отмечает все его субъекты.
    /// </summary>
    public class SubjectNode : INotifyPropertyChanged
    {
        private bool? isChecked = false;

        public string Code { get; set; }
        public string Name { get; set; }
        public SubjectNode Parent { get; private set; }
        public ObservableCollection<SubjectNode> Children { get; } = new ObservableCollection<SubjectNode>();

        public bool? IsChecked
        {
            get { return isChecked; }
            set { SetChecked(value, true, true); }
        }

        private void SetChecked(bool? value, bool down, bool up)
        {
            if (value == isChecked)
                return;
            isChecked = value;
            if (down && value.HasValue)
                foreach (var child in Children)
                    child.SetChecked(value, true, false);
            if (up && Parent != null)
                Parent.UpdateFromChildren();
            OnPropertyChanged("IsChecked");
        }

        private void UpdateFromChildren()
        {
            bool? state = Children.All(c => c.IsChecked == true) ? true : Children.All(c => c.IsChecked == false) ? false : (bool?)null;
            SetChecked(state, false, true);
        }

        /// <summary>
        /// Округа (по возрастанию кода) с их субъектами; субъекты без округа идут отдельной группой.
        /// </summary>
        public static IEnumerable<SubjectNode> Build(IEnumerable<Ter> ters, ICollection<string> checkedCodes)
        {
            foreach (var group in ters.GroupBy(t => t.Okrug == null ? null : t.Okrug.cod).OrderBy(g => g.Key))
            {
                var first = group.First();
                var okrug = new SubjectNode { Name = first.Okrug == null ? "Без округа" : first.Okrug.name };
                foreach (var ter in group)
                {
                    var node = new SubjectNode { Code = ter.ter1, Name = ter.ter1 + " " + ter.name_ter, Parent = okrug };
                    node.isChecked = checkedCodes.Contains(ter.ter1);
                    okrug.Children.Add(node);
                }
                okrug.isChecked = okrug.Children.All(c => c.IsChecked == true) ? true : okrug.Children.All(c => c.IsChecked == false) ? false : (bool?)null;
                yield return okrug;
            }
        }

        /// <summary>
        /// Коды отмеченных субъектов всех узлов.
        /// </summary>
        public static IEnumerable<string> CheckedCodes(IEnumerable<SubjectNode> nodes)
        {
            foreach (var node in nodes)
            {
                if (node.Code != null && node.IsChecked == true)
                    yield return node.Code;
                foreach (var code in CheckedCodes(node.Children))
                    yield return code;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
