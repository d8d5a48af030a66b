/*
 * Holds horizontal and vertical resolution with a unit code and formats them as display text; it
 * can be expanded in a property grid.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;


namespace Priravo.Bkpo.UI.Controls.Photo
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PictResulutionReal
    {
        private float width;     // PixelXDimension / HorizontalResolution
        private float height;    // PixelYDimension / VerticalResolution
        /// <summary>
        /// Defaults to 1, but the constructor always replaces it with its argument.
        /// </summary>
        private int resolutionUnit = 1;  //  ResolutionUnit - 1 = нет единицы /2 = дюймы/3 = cантиметры

        [DisplayName("Горизонтальное")]
        public string Width
        {
            get
            {
                // Only unit 2 shows the value as given, with [dpi]. Any other code divides by 2.54
                // and rounds, e.g. 300 gives 118[dpcm].
                if (resolutionUnit != 2)
                    return Math.Round(width / 2.54f) + "[dpcm]";
                else
                    return width + "[dpi]";
            }
        }
        [DisplayName("Вертикальное")]
        public string Height
        {
            get
            {
                if (resolutionUnit != 2)
                    return Math.Round(height / 2.54f) + "[dpcm]";
                else
                    return height + "[dpi]";
            }
        }
        public PictResulutionReal(float width, float height, int resolutionUnit)
        {
            this.resolutionUnit = resolutionUnit;
            this.width = width;
            this.height = height;
        }

        public override string ToString()
        {
            // Joins both formatted values with "x" and ends with a line break, e.g.
            // "72[dpi]x72[dpi]".
            return Width + "x" + Height + "\r\n";

        }
    }
}
