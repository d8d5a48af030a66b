// Stand-in for Mapsui.Styles and Mapsui.Styles.Thematics (Mapsui 1.x): vector, symbol and label styles,
// colours, pens, brushes and the bitmap registry.
using System;
using System.Collections.Generic;
using Mapsui.Providers;

namespace Mapsui.Styles
{
    public interface IStyle
    {
        double MinVisible { get; set; }
        double MaxVisible { get; set; }
        bool Enabled { get; set; }
        float Opacity { get; set; }
    }

    public class Style : IStyle
    {
        public Style()
        {
            MinVisible = 0;
            MaxVisible = double.MaxValue;
            Enabled = true;
            Opacity = 1f;
        }

        public double MinVisible { get; set; }
        public double MaxVisible { get; set; }
        public bool Enabled { get; set; }
        public float Opacity { get; set; }
    }

    public class Color
    {
        public Color() { A = 255; }
        public Color(int r, int g, int b, int a = 255) { R = r; G = g; B = b; A = a; }

        public int R { get; set; }
        public int G { get; set; }
        public int B { get; set; }
        public int A { get; set; }

        public static Color FromArgb(int a, int r, int g, int b) { return new Color(r, g, b, a); }

        public static Color Black { get { return new Color(0, 0, 0); } }
        public static Color White { get { return new Color(255, 255, 255); } }
        public static Color Transparent { get { return new Color(255, 255, 255, 0); } }

        public override bool Equals(object obj)
        {
            var c = obj as Color;
            return c != null && c.R == R && c.G == G && c.B == B && c.A == A;
        }

        public override int GetHashCode() { return (A << 24) | (R << 16) | (G << 8) | B; }
    }

    public class Pen
    {
        public Pen() : this(Color.Black, 1) { }
        public Pen(Color color, double width = 1) { Color = color; Width = width; }
        public Color Color { get; set; }
        public double Width { get; set; }
    }

    public class Brush
    {
        public Brush() { }
        public Brush(Color color) { Color = color; }
        public Color Color { get; set; }
    }

    public class Font
    {
        public Font() { FontFamily = "Arial"; Size = 10; }
        public string FontFamily { get; set; }
        public double Size { get; set; }
    }

    public class Offset
    {
        public Offset() { }
        public Offset(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public enum SymbolType
    {
        Ellipse,
        Rectangle,
        Triangle
    }

    public enum UnitType
    {
        WorldUnit,
        Pixel
    }

    public class VectorStyle : Style
    {
        public VectorStyle()
        {
            Outline = new Pen(Color.Black, 1);
            Line = new Pen(Color.Black, 1);
            Fill = new Brush(Color.White);
        }

        public Pen Line { get; set; }
        public Pen Outline { get; set; }
        public Brush Fill { get; set; }
    }

    public class SymbolStyle : VectorStyle
    {
        public SymbolStyle()
        {
            BitmapId = -1;
            SymbolScale = 1.0;
            SymbolOffset = new Offset();
        }

        public int BitmapId { get; set; }
        public SymbolType SymbolType { get; set; }
        public UnitType UnitType { get; set; }
        public double SymbolScale { get; set; }
        public double SymbolRotation { get; set; }
        public Offset SymbolOffset { get; set; }
    }

    public class LabelStyle : Style
    {
        public LabelStyle()
        {
            Font = new Font();
            Offset = new Offset();
            ForeColor = Color.Black;
            BackColor = new Brush(Color.White);
            HorizontalAlignment = HorizontalAlignmentEnum.Center;
            VerticalAlignment = VerticalAlignmentEnum.Center;
        }

        public string Text { get; set; }

        public enum HorizontalAlignmentEnum { Left, Center, Right }

        public enum VerticalAlignmentEnum { Bottom, Center, Top }

        public Font Font { get; set; }
        public Color ForeColor { get; set; }
        public Brush BackColor { get; set; }
        public Pen Halo { get; set; }
        public Offset Offset { get; set; }
        public string LabelColumn { get; set; }
        public Func<IFeature, string> LabelMethod { get; set; }
        public HorizontalAlignmentEnum HorizontalAlignment { get; set; }
        public VerticalAlignmentEnum VerticalAlignment { get; set; }

        /// <summary>The label of a feature: LabelMethod if set, else the LabelColumn field.</summary>
        public string GetLabelText(IFeature feature)
        {
            if (LabelMethod != null) return LabelMethod(feature);
            var value = LabelColumn == null ? null : feature[LabelColumn];
            return value == null ? null : value.ToString();
        }
    }

    /// <summary>
    /// Holds the bitmaps (streams) of symbol styles under the ids the styles refer to.
    /// </summary>
    public class BitmapRegistry
    {
        private static readonly BitmapRegistry instance = new BitmapRegistry();
        private readonly Dictionary<int, object> register = new Dictionary<int, object>();
        private int counter;

        public static BitmapRegistry Instance { get { return instance; } }

        public int Register(object bitmapData)
        {
            if (bitmapData == null) throw new ArgumentException("The bitmap data that is registered is null");
            lock (register)
            {
                register[counter] = bitmapData;
                return counter++;
            }
        }

        public object Get(int id)
        {
            lock (register) return register[id];
        }
    }
}

namespace Mapsui.Styles.Thematics
{
    public interface IThemeStyle : IStyle
    {
        IStyle GetStyle(IFeature feature);
    }
}
