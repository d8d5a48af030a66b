using System.Drawing.Drawing2D;

namespace System.Drawing.Extended
{
    /// <summary>
    /// Рисование прямоугольников со скруглёнными углами
    /// </summary>
    public class ExtendedGraphics
    {
        private readonly Graphics _graphics;

        public ExtendedGraphics(Graphics graphics)
        {
            _graphics = graphics;
        }

        public void FillRoundRectangle(Brush brush, float x, float y, float width, float height, float radius)
        {
            using (GraphicsPath path = GetRoundRectangle(x, y, width, height, radius))
                _graphics.FillPath(brush, path);
        }

        public void DrawRoundRectangle(Pen pen, float x, float y, float width, float height, float radius)
        {
            using (GraphicsPath path = GetRoundRectangle(x, y, width, height, radius))
                _graphics.DrawPath(pen, path);
        }

        /// <summary>
        /// Контур: стороны прямоугольника и дуги радиуса radius в углах (радиус не больше половины стороны)
        /// </summary>
        private static GraphicsPath GetRoundRectangle(float x, float y, float width, float height, float radius)
        {
            float d = Math.Min(radius * 2, Math.Min(width, height));
            var path = new GraphicsPath();
            if (d <= 0)
            {
                path.AddRectangle(new RectangleF(x, y, width, height));
                return path;
            }
            path.AddArc(x, y, d, d, 180, 90);
            path.AddArc(x + width - d, y, d, d, 270, 90);
            path.AddArc(x + width - d, y + height - d, d, d, 0, 90);
            path.AddArc(x, y + height - d, d, d, 90, 90);
            path.CloseFigure();
            return path;
        }
    }
}
