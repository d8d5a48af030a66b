/*
 * Maps a numeric state to a fire icon loaded as a BitmapImage from the Priravo.Controls assembly.
 * With no parameter, states 5, 7 and 8 each get their own icon and any other state gets the red
 * one. With the parameter "Nalet", state 0 gets the black variant and any other state the red one.
 * A null value or any other parameter gives an empty BitmapImage, as does a failure while creating
 * the image, and ConvertBack returns null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Priravo.Controls.FireControls.Converter
{
    public class StateDynamicImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string par = null;
            if (parameter != null)
            {
                par = parameter.ToString();
            }
            if (value != null)
            {
                // Convert.ToInt32 runs outside the try blocks, so a value that cannot be converted
                // throws to the caller. A double such as 4.6 rounds to 5 and so shows the green
                // icon.
                int val = System.Convert.ToInt32(value);
                if (string.IsNullOrEmpty(par))
                {
                    string imageRawString = "/Priravo.Controls;component/Images/fire_red.ico";

                    try
                    {
                        // The checks are separate ifs on one value, so at most one of them
                        // replaces the red default.
                        if (val == 5)
                        {
                            imageRawString = "/Priravo.Controls;component/Images/fire_green.ico";
                        }
                        if (val == 7)
                        {
                            imageRawString = "/Priravo.Controls;component/Images/fire_black.ico";
                        }
                        if (val == 8)
                        {
                            imageRawString = "/Priravo.Controls;component/Images/fire_kchs.ico";
                        }
                        return new System.Windows.Media.Imaging.BitmapImage(new Uri(imageRawString, UriKind.Relative));
                    }
                    catch
                    {
                        return new System.Windows.Media.Imaging.BitmapImage();
                    }
                }
                else if (par == "Nalet")
                {
                    string imageString = "/Priravo.Controls;component/Images/fire_red_nalet.ico";

                    try
                    {
                        if (val == 0)
                        {
                            imageString = "/Priravo.Controls;component/Images/fire_black_nalet.ico";
                        }
                        return new System.Windows.Media.Imaging.BitmapImage(new Uri(imageString, UriKind.Relative));
                    }
                    catch
                    {
                        return new System.Windows.Media.Imaging.BitmapImage();
                    }
                }
            }
            return new System.Windows.Media.Imaging.BitmapImage();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
