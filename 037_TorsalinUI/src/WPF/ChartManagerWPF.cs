/*
 * Builds a Windows Forms DataVisualization chart control from a DataTable for IChartManager
 * callers, and hands area, legend, title, point and axis setup to ChartManagerHelper. A Dispatcher
 * for drawing can be supplied through the constructor or the Dispatcher property, and it is kept
 * in one field. CreateFastPoint builds the chart in a fixed order: area, legend and title, then
 * data points, then the X axis and legend layout. The five-argument CreateFastPoint overload calls
 * the full one with null comments and colors. Each chart is returned as object, so callers cast it
 * back to the chart type.
 */
using Torsalin.Common;
using System.Data;
using System;
using System.Windows.Forms.DataVisualization.Charting;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Torsalin.UI.WPF
{
    public class ChartManagerWPF : IChartManager
    {
        // 描画に使用する Dispatcher 
        private System.Windows.Threading.Dispatcher mDispatcher;

        public ChartManagerWPF() { }

        /// <summary>
        /// Keeps the given Dispatcher for drawing. The parameterless constructor leaves the field
        /// null until the Dispatcher property is set.
        /// </summary>
        public ChartManagerWPF(System.Windows.Threading.Dispatcher disp)
        {
            mDispatcher = disp;
        }

        #region プロパティ
        /// <summary>
        /// Reads and writes the same field the constructor fills, so the Dispatcher can also be
        /// given after construction.
        /// </summary>
        public System.Windows.Threading.Dispatcher Dispatcher
        {
            get { return mDispatcher; }
            set { mDispatcher = value; }
        }
        #endregion

        #region 作成メソッド
        // パフォーマンスデータから折れ線グラフを作成する
        public object CreateFastPoint(DataTable data, string chartTitle, string axisXTitle,
            string[] axisYTitles, string[] legends, string[] comments, System.Drawing.Color[] colors)
        {
            // A new chart is created on every call, and the caller owns it once it is returned.
            var chart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            // The X-axis value type comes from the DataType of the column named by
            // ChartDef.Column_IndexTime, which the helper maps to a ChartValueType, so data must
            // contain that column. The returned area is kept for the axis and legend layout steps
            // below.
            var area = ChartManagerHelper.AddChartArea2(chart, axisXTitle, axisYTitles,
                ChartManagerHelper.GetChartValueType(data.Columns[ChartDef.Column_IndexTime].DataType));
            // The legend object is kept so that SettingChartLegend can place it against the same
            // area.
            var legend = ChartManagerHelper.AddChartLegend(chart, legends);
            ChartManagerHelper.AddChartTitle(chart, chartTitle);
            if (data != null && legends != null && legends.Length > 0)
            {
                // Points go into chart.Series only when data is present and there is at least one
                // legend name. With an empty legends array, the chart keeps its area, legend and
                // title but gets no points.
                ChartManagerHelper.AddDataPoints(data, chart.Series);
            }
            // The X axis and the legend layout are both set after the points are added, and each
            // receives the legend count. For example, three legend names pass 3 to both calls, so
            // legends must not be null here.
            ChartManagerHelper.SettingFastPointXAxis(chart, data, area, legends.Length);
            ChartManagerHelper.SettingChartLegend(chart, area, legend, legends.Length);

            return chart;
        }

        public object CreateFastPoint(DataTable data, string chartTitle, string axisXTitle,
            string[] axisYTitles, string[] legends)
        {
            // Calls the full overload with null comments and colors and returns its chart
            // unchanged.
            return CreateFastPoint(data, chartTitle, axisXTitle, axisYTitles, legends, null, null);
        }

        public object CreateFastLine(DataTable data, string chartTitle, string axisXTitle,
            string[] axisYTitles, string[] legends)
        {
            return null;
        }

        public object CreateColumn(DataTable data, string chartTitle, string axisXTitle,
            string[] axisYTitles, string[] legends)
        {
            return null;
        }

        public object CreatePie(DataTable data, string chartTitle, string axisXTitle,
            string[] axisYTitles, string[] legends)
        {
            return null;
        }
        #endregion

        #region 表示メソッド
        // パフォーマンスデータから折れ線グラフを作成する（コメント、色指定あり）
        public void ShowFastPoint(DataTable data, string chartTitle, string axisXTitle,
            string[] axisYTitles, string[] legends, string[] comments, System.Drawing.Color[] colors, string leftRunHead)
        {
        }

        public void ShowFastPoint(DataTable data, string chartTitle, string axisXTitle,
            string[] axisYTitles, string[] legends, string leftRunHead)
        {

        }

        public void ShowFastLine(DataTable data, string chartTitle, string axisXTitle,
            string[] axisYTitles, string[] legends, string leftRunHead)
        {
        }

        public void ShowColumn(DataTable data, string chartTitle, string axisXTitle,
            string[] axisYTitles, string[] legends, string leftRunHead)
        {

        }

        public void ShowPie(DataTable data, string chartTitle, string axisXTitle,
            string[] axisYTitles, string[] legends, string leftRunHead)
        {
        }
        #endregion

        #region グラフコントロールへのデータポイント追加
        // グラフエリアを追加する。
        private static ChartArea AddChartArea(object chart_, object axisXTitle_, object axisYTitles_, ChartValueType axisXValueType)
        {

            return null;
        }

        private static System.Windows.Forms.DataVisualization.Charting.Legend AddChartLegend(object chart_, object legends_)
        {
            return null;
        }

        private static void AddChartTitle(object chart_, object text_)
        {
        }

        private static void AddDataPoints(object data_, IList<Series> series)
        {
        }

        // データポイントを追加する。
        private static Series[] AddSeries(SeriesChartType chartType, object chart_, object chartArea_, object legend_,
            object data_, ChartValueType axisXValueType, object axisYTitles_, object legends_)
        {
            return null;
        }

        // ChartValueTypeを取得する。
        private static ChartValueType GetChartValueType(Type type)
        {
            return default(ChartValueType);

        }

        // 日時が時分秒まで入っているかどうかを判定する。
        private static bool IsFullDateTime(object data_)
        {
            return true;
        }

        // 日時の最大、最小を返す。
        private static List<DateTime> MinMaxDate(object data_)
        {
            return null;
        }

        // 日時の最大、最小が同じ日かどうかを判定する。
        private static bool MinMaxIsSameDate(object data_)
        {
            return true;
        }
        #endregion
    }
}
