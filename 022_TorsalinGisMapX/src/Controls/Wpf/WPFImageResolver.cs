/*
 * Turns an image name into a WPF ImageSource by trying a list of URI prefixes in order, then a
 * fixed shared pack folder, then a stub icon from that folder. For names ending in ".ico", the
 * private resolve decodes the icon from an application resource stream and picks the frame whose
 * height is nearest the requested size. Other names become a BitmapImage built from the joined
 * URI. The public Resolve catches every exception and returns null in that case.
 */
namespace Torsalin.Gis.MapX.Controls.Wpf
{
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Resources;
    using System.Windows.Controls;

    public class WPFImageResolver
    {
        /// <summary>
        /// Each prefix is joined to the image name by plain concatenation, so it must end with a
        /// separator, e.g. "/Torsalin.Gis.MapX;component/Images/" + "hand.ico".
        /// </summary>
        private string[] imagePrefix;

        /// <summary>
        /// Create image resolver
        /// </summary>
        public WPFImageResolver()
        {
            imagePrefix = new string[] { };
        }

        /// <summary>
        /// Create image resolver with specific prefix 
        /// </summary>
        /// <param name="imagePrefix"></param>
        public WPFImageResolver(string imagePrefix)
        {
            this.imagePrefix = new string[] { imagePrefix };
        }

        public WPFImageResolver(params string[] imagePrefixList)
        {
            // The array is stored as passed; a null array makes Resolve fail inside its try and
            // return null.
            this.imagePrefix = imagePrefixList;
        }
        public ImageSource Resolve(string imageName)
        {
            // The default size of 24 only matters for icons, where it picks the frame; bitmaps
            // ignore it.
            return Resolve(imageName, 24);
        }

        /// <summary>
        /// Tries each prefix in order, then the shared Torsalin.UI.WPF image folder, then its
        /// Stub.ico; any exception yields null.
        /// </summary>
        public ImageSource Resolve(string imageName, int desireSize)
        {
            ImageSource ret = null;

            try
            {
                // A prefix is skipped only when resolve returns null. Any exception thrown while
                // trying a prefix jumps to the catch below, ending the search with null without
                // trying the later prefixes or the fallbacks.
                for (int i = 0; i < this.imagePrefix.Length; i++)
                {
                    ret = resolve(this.imagePrefix[i], imageName, desireSize);
                    if (ret != null)
                        return ret;
                }

                ret = resolve(@"pack://application:,,,/Torsalin.UI.WPF;component/Images/", imageName, desireSize);
                if (ret != null)
                    return ret;

                //stub ico
                ret = resolve(@"pack://application:,,,/Torsalin.UI.WPF;component/Images/", "Stub.ico", desireSize);

                return ret;
            }
            catch (Exception)
            {}

            return ret;
        }


        private ImageSource resolve(string imagePrefix, string imageName, int desireSize)
        {
            // The extension test is case-insensitive, so "Stub.ICO" also takes the icon branch.
            if (imageName.ToLower().EndsWith(".ico"))
            {
                // Icon
                try
                {
                    var myIconDecoder = new IconBitmapDecoder(
                    System.Windows.Application.GetResourceStream(new Uri(imagePrefix + imageName, UriKind.RelativeOrAbsolute)).Stream,
                    BitmapCreateOptions.PreservePixelFormat,
                    BitmapCacheOption.None);

                    if (myIconDecoder.Frames.Count == 0)
                        return null;

                    // Worked case: with frames of height 16, 32 and 48 and a desired size of 24,
                    // the search starts at 16 with a difference of 8. Frame 32 also differs by 8
                    // and is not strictly closer, so 16 stays; frame 48 differs by 24. The result
                    // is 16, so on ties the earlier frame wins.
                    BitmapFrame best = myIconDecoder.Frames[0];
                    double currentDiff = Math.Abs((desireSize - best.Height));

                    foreach (BitmapFrame frame in myIconDecoder.Frames)
                    {
                        if (currentDiff > Math.Abs(desireSize - frame.Height))
                        {
                            best = frame;
                            currentDiff = Math.Abs(desireSize - frame.Height);
                        }

                        // An exact height match ends the loop at once, because no later frame can
                        // be closer.
                        if (currentDiff == 0)
                            return frame;
                    }
                    return best;
                }
                catch
                {
                    // Any failure opening or decoding the icon gives null, which lets Resolve go
                    // on to the next prefix.
                    return null;
                }
            }
            else
            {
                // This branch has no local catch, so a failure here reaches Resolve's catch and
                // stops the whole search.
                return new BitmapImage(new Uri(imagePrefix + imageName, UriKind.RelativeOrAbsolute));
            }
        }
    }
}
