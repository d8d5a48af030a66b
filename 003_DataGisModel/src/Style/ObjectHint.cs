/*
 * Draws one text label onto a Graphics. The string is measured with the style's font, padded by
 * RectangleOffset, and placed by GetHintRect beside the anchor point using the style's alignment
 * and offset. If that box is not wholly inside the clip bounds, each alignment is tried in turn.
 * The box is then filled and outlined, rounded or square according to RectangleType, and the text
 * is drawn inside it. A selected label has its fill and text colours inverted, and the padded size
 * is returned to the caller.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Extended;
using Data.Gis.Model.Style;




namespace Data.Gis.Model.Style
{
    /// <summary>
    /// Отрисовка подписей текста
    /// </summary>
    public class ObjectHint
    {
        public ObjectHint()
        {
        }

        /// <summary>
        /// Метод отрисовывает объект в определнном GDI+ контексте
        /// </summary>
        /// <param name="gr">GDI+ контекст</param>
        /// <param name="Location">Положение объекта</param>
        /// <param name="Style">Стиль для подписи</param>
        /// <param name="FillObject">Объект для подписи (передается Object, но ждет строку)</param>
        /// <returns></returns>
        public SizeF ShowHint(Graphics gr, Point Location, LabelStyle Style, object FillObject, bool isSelected = false)
        {
            // A non-string FillObject makes this cast throw InvalidCastException; null or empty
            // text draws nothing and returns a zero size.
            string str = (string)FillObject;
            
            if (string.IsNullOrEmpty(str)) return new SizeF(0, 0);

            SizeF strSize = gr.MeasureString(str, Style.Font); //получание размеров текста
            
            // RectangleOffset is added once per dimension, not once per side: text measuring 40×12
            // with offset 3 gives a 43×15 box.
            SizeF size = new SizeF(strSize.Width + Style.RectangleOffset, strSize.Height + Style.RectangleOffset);

            RectangleF rect = GetHintRect(size, Location, Style.AlignmentToObject, Style.AlignmentToObjectOffset);

            if (!gr.ClipBounds.Contains(rect))
            {
                // Tries the alignments in LabelAlignment declaration order and keeps the first box
                // that fits; if none fits, rect holds the box for the last value tried.
                foreach (var item in Enum.GetValues(typeof(LabelAlignment)))
                {
                    rect = GetHintRect(size, Location, (LabelAlignment)item, Style.AlignmentToObjectOffset);
                    if (gr.ClipBounds.Contains(rect)) break;
                }
            }

            var rectBrush = Style.RectangleBrush;
            var textBrush = Style.TextBrush;

            if (isSelected)
            {
                // Reads the brush colour through a Pen and inverts each channel; FromArgb with
                // three arguments gives alpha 255, so a selected label is opaque. With the
                // defaults, the yellow fill becomes blue and the black text becomes white.
                var colorRect = new Pen(rectBrush).Color;
                colorRect = Color.FromArgb(255 - colorRect.R, 255 - colorRect.G, 255 - colorRect.B);
                rectBrush = new SolidBrush(colorRect);

                var colorText = new Pen(textBrush).Color;
                colorText = Color.FromArgb(255 - colorText.R, 255 - colorText.G, 255 - colorText.B);
                textBrush = new SolidBrush(colorText);
            }

            if (Style.RectangleType == LabelRectangleType.Эллипс)
            {
                // For Эллипс, both the fill and the outline go through the ExtendedGraphics
                // wrapper's rounded calls with the same 7.0f last argument, so the two shapes
                // match.
                ExtendedGraphics egr = new ExtendedGraphics(gr);
                egr.FillRoundRectangle(rectBrush, rect.X, rect.Y, rect.Width, rect.Height, 7.0f);
                egr.DrawRoundRectangle(Style.RectanglePen, rect.X, rect.Y, rect.Width, rect.Height, 7.0f);
            }
            else
            {
                gr.FillRectangle(rectBrush, rect);
                gr.DrawRectangle(Style.RectanglePen, rect.X, rect.Y, rect.Width, rect.Height);
            }

            // The alignments apply within rect, so with Center on both axes the text sits in the
            // middle of the padded box.
            StringFormat FormatText = new StringFormat();
            FormatText.LineAlignment = Style.VerticalAlignment;
            FormatText.Alignment = Style.HorizontalAlignment;
            gr.DrawString(str, Style.Font, textBrush, rect, FormatText);
 
            // Returns the padded size, not the final position, even when a fallback alignment was
            // used.
            return size;
        }



        /// <summary>
        /// Computes the top-left corner of the box from the anchor point. Example: Location (100,
        /// 50), size 43×15, offset 10, Внизу gives x = 100 − 21.5 = 78.5 and y = 50 + 10 = 60.
        /// ПоЦентру shares that case, and an unlisted value leaves the corner at (0, 0).
        /// </summary>
        private RectangleF GetHintRect(SizeF RectSize, Point Location, LabelAlignment AlignmentToObject, int AlignmentToObjectOffset)
        {
            //получение положения прямоугольника относительно точки, координата определяется его левым верхним углом 
            PointF p = new PointF(0, 0);
            switch (AlignmentToObject)
            {
                case LabelAlignment.Внизу:
                case LabelAlignment.ПоЦентру:
                    p = new PointF((Location.X - RectSize.Width / 2), ((float)Location.Y + (float)AlignmentToObjectOffset));
                    break;
                case LabelAlignment.Слева:
                    p = new PointF(Location.X - RectSize.Width - AlignmentToObjectOffset, Location.Y - RectSize.Height / 2);
                    break;
                case LabelAlignment.СлеваВнизу:
                    p = new PointF(Location.X - RectSize.Width - AlignmentToObjectOffset, (float)Location.Y + (float)AlignmentToObjectOffset);
                    break;
                case LabelAlignment.СлеваВверху:
                    p = new PointF(Location.X - RectSize.Width - AlignmentToObjectOffset, Location.Y - RectSize.Height - AlignmentToObjectOffset);
                    break;
                case LabelAlignment.Справа:
                    p = new PointF((float)Location.X + (float)AlignmentToObjectOffset, Location.Y - RectSize.Height / 2);
                    break;
                case LabelAlignment.СправаВнизу:
                    p = new PointF((float)Location.X + (float)AlignmentToObjectOffset, (float)Location.Y + (float)AlignmentToObjectOffset);
                    break;
                case LabelAlignment.СправаВверху:
                    p = new PointF((float)Location.X + (float)AlignmentToObjectOffset, Location.Y - RectSize.Height - AlignmentToObjectOffset);
                    break;
                case LabelAlignment.Вверху:
                    p = new PointF(Location.X - RectSize.Width / 2, Location.Y - RectSize.Height - AlignmentToObjectOffset);
                    break;
            }

            return new RectangleF(p, RectSize);
        }
    }
}
