/*
 * Holds a picture's pixel width and height, set once by the constructor, so they can be shown as a
 * nested property with ordered sub-rows in a grid.
 */
using System.ComponentModel;
using System.Drawing.Design;

namespace Priravo.Bkpo.UI.Controls.Photo
{
    [TypeConverter(typeof(PropertySorter))]
    public class PictResulution
    {
        #region Private Variable

        private int _width;
        private int _height;

        #endregion


        [DisplayName("Ширина")]
        [PropertyOrder(10)]
        public int Width
        {
            get { return _width; }
            private set { _width = value; }
        }

        [PropertyOrder(20)]
        [DisplayName("Высота")]
        public int Height
        {
            get { return _height; }
            private set { _height = value; }
        }

        /// <summary>
        /// Конструктор, принимает ширину и высоту
        /// </summary>
        /// <param name="width">Ширина</param>
        /// <param name="height">Высота</param>
        public PictResulution(int width, int height)
        {

            _width = width;
            _height = height;
        }

        #region oerride Method
        /// <summary>
        /// Returns an empty string, so wherever the object is shown as text, as in a collapsed grid
        /// row, no value appears beside its name.
        /// </summary>
        public override string ToString()
        {
            return "";
        }

        #endregion
    }
}
