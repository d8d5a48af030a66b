/*
 * Hosts a Windows Forms chart object inside a WPF page so the page framework can show it, and lets
 * the user save the chart as an image or print it. The constructor that takes a chart adjusts its
 * border and docking and places it in the `host` element. The three-argument constructor also
 * positions the chart area and legend and subscribes the print button. Page-lifecycle calls come
 * in through the interface members: unloading disposes the chart, and activation and deactivation
 * route to the running-head methods.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Drawing.Printing;
using System.Windows.Forms.DataVisualization.Charting;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI;

namespace Torsalin.UI.WPF
{
    /// <summary>
    /// Torsalin.UI.WPF.ChartControl.xaml에 대한 상호 작용 논리
    /// MSChart 기반의 Chart 화면
    /// </summary>
    public partial class ChartControl : System.Windows.Controls.UserControl, Torsalin.GenUI.Interfaces.IUIPageContent
    {
        /// <summary>
        /// Backing field for the ObjectProvider property; nothing else in this class reads it.
        /// </summary>
        private Torsalin.GenUI.Interfaces.IObjectProvider objectProvider;

        /// <summary>
        /// Stays null when the parameterless constructor is used, which is why PageContentUnloaded
        /// checks it before disposing.
        /// </summary>
        private readonly Chart mainChart;
        private readonly string leftRunningHead;
        private readonly string rightRunningHead;

        /// <summary>
        /// 기본 생성자
        /// </summary>
        public ChartControl()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Chart Control의 생성자
        /// </summary>
        /// <param name="chart">Chart Object</param>
        public ChartControl(Chart chart)
        {
            InitializeComponent();

            mainChart = chart;
            mainChart.BorderlineColor = System.Drawing.Color.Transparent;
            mainChart.Dock = System.Windows.Forms.DockStyle.Fill;

            host.Child = mainChart;
        }

        public ChartControl(Chart chart, string leftRunHead, string rightRunHead)
        {
            InitializeComponent();

            leftRunningHead = leftRunHead;
            rightRunningHead = rightRunHead;

            mainChart = chart;
            mainChart.BorderlineColor = System.Drawing.Color.Transparent;
            // Chart-area position values are percentages of the chart's size, so this moves the
            // plot area 2% from the left and 10% from the top.
            mainChart.ChartAreas[0].Position.X = 2;
            mainChart.ChartAreas[0].Position.Y = 10;
            // Needs the chart to have a ChartArea named "ChartArea1" and at least one ChartArea
            // and Legend; otherwise the indexer or docking lookup fails.
            mainChart.Legends[0].DockedToChartArea = "ChartArea1";
            mainChart.Legends[0].Docking = Docking.Bottom;
            mainChart.Dock = System.Windows.Forms.DockStyle.Fill;
            mainChart.Location = new System.Drawing.Point(0, 0);

            // Only this constructor subscribes the print handler, so with the other constructors
            // the print button does nothing.
            btnPrint.Click += PrintButtonClick;

            host.Child = mainChart;
        }

        public Torsalin.GenUI.Interfaces.IObjectProvider ObjectProvider
        {
            get { return objectProvider; }
            set { objectProvider = value; }
        }

        /// <summary>
        /// The chart page is found under the full name of its type.
        /// </summary>
        public string Key
        {
            // Every instance returns the same key, since the key comes from the runtime type
            // rather than from the chart or its data.
            get { return this.GetType().FullName; }
        }

        public Type PageType
        {
            get { return this.GetType(); }
        }

        public object Data { get; set; }

        public void PageContentUnloaded()
        {
            if (mainChart != null)
            {
                // Disposes the hosted chart, so the same ChartControl instance cannot show it
                // again after unloading.
                mainChart.Dispose();
            }
        }

        public void PageContentLoaded()
        {
        }

        public bool IsSameData(string key, object data)
        {
            // Returns true for any key and data, so every request counts as matching this page.
            return true;
        }

        public void Initialize(object data)
        {

        }

        public void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {

        }

        public void Refresh()
        {

        }

        public virtual CardEditMode GetEditMode()
        {
            // Virtual so subclasses can report a different mode; the base chart page always
            // reports Preview.
            return CardEditMode.Preview;
        }

        #region IUIContainer member
        public FrameworkElement GetUIControl()
        {
            return this;
        }
        #endregion

        #region IMDIPageContent member

        public void Deactivated()
        {
            CancelRunningHeads();
        }

        public void Activated()
        {
            SetRunningHeads();
        }

        public string GetPageTitle()
        {
            return string.Empty;
        }

        public bool IsCloseable()
        {
            return true;
        }
        #endregion

        /// <summary>
        /// 값 타입을 Chart 의 값 타입으로 변활
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        protected ChartValueType GetChartValueType(Type type)
        {
            // Only string types get a fixed value type; for example, typeof(int) gives
            // TypeCode.Int32 and falls through to Auto, which lets the chart infer the type. A
            // null type gives TypeCode.Empty and also yields Auto.
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.String:
                    return ChartValueType.String;
                default:
                    return ChartValueType.Auto;
            }
        }

        #region RunningHead

        private void SaveButtonClick(object sender, EventArgs e)
        {
            Microsoft.Win32.SaveFileDialog saveDialog = new Microsoft.Win32.SaveFileDialog();
            saveDialog.FileName = "Chart.jpg";
            saveDialog.Filter = "JPG Image(*.jpg)|*.jpg|PNG Image(*.png)|*.png|Bitmap Image(*.bmp)|*.bmp";
            saveDialog.DefaultExt = "jpg";
            saveDialog.OverwritePrompt = true;
            if (saveDialog.ShowDialog() == true)
            {
                try
                {
                    ChartImageFormat format = ChartImageFormat.Jpeg;
                    // FilterIndex is 1-based and follows the order of the Filter string: 1 keeps
                    // the JPEG default, 2 is PNG and 3 is BMP. The format comes from the selected
                    // filter, not from the typed file extension.
                    switch (saveDialog.FilterIndex)
                    {
                        case 2:
                            format = ChartImageFormat.Png;
                            break;
                        case 3:
                            format = ChartImageFormat.Bmp;
                            break;
                    }

                    mainChart.SaveImage(saveDialog.FileName, format);
                }
                catch (Exception ex)
                {
                    // Any failure while writing the image is reported in a warning box and not
                    // rethrown, so the page stays open.
                    MessageBox.Show("데이터를 파일로 저장하는데 예기치 않은 예외가 발생하였습니다." + ex.Message, "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        private void PrintButtonClick(object sender, EventArgs e)
        {
            // Passing true shows the print dialog before the chart is printed.
            mainChart.Printing.Print(true);
        }

        private void SetRunningHeads()
        {
        }

        private void CancelRunningHeads()
        {
        }
        #endregion
    }
}
