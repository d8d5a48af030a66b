/*
 * Defines six ComponentResourceKey values, each tied to the CustomResources type and a string id,
 * so XAML and code can look up shared styles and converters by a typed key instead of a plain
 * string.
 */
using System.Windows;
using System.Windows.Controls;

namespace Torsalin.UI.WPF.Resourses
{
    public class CustomResources : Control
    {
        public static readonly ComponentResourceKey RowStyleKey;
        public static readonly ComponentResourceKey CellEditStyleKey;
        public static readonly ComponentResourceKey DataGridStyleKey;
        public static readonly ComponentResourceKey GridIndexConverterKey;
        public static readonly ComponentResourceKey DateConverterKey;
        public static readonly ComponentResourceKey ToolTipConverterKey;

        /// <summary>
        /// Each id string must equal the key under which its resource is defined, or lookups
        /// through that key find nothing; the order of assignment does not matter.
        /// </summary>
        static CustomResources()
        {
            DataGridStyleKey = new ComponentResourceKey(typeof(CustomResources), "DataGridStyle");
            RowStyleKey = new ComponentResourceKey(typeof(CustomResources), "RowStyle");
            GridIndexConverterKey = new ComponentResourceKey(typeof(CustomResources), "GridIndexConverter");
            DateConverterKey = new ComponentResourceKey(typeof(CustomResources), "DateConverter");
            ToolTipConverterKey = new ComponentResourceKey(typeof(CustomResources), "ToolTipConverter");
            CellEditStyleKey = new ComponentResourceKey(typeof(CustomResources), "CellEditStyle");
        }
    }
}
