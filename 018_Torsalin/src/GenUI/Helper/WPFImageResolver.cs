/*
 * Turns an image name into a WPF ImageSource loaded from embedded resources through a pack URI,
 * trying each configured prefix in order and returning the first hit. For each prefix, the private
 * Resolve builds a manifest resource name and checks it against a name cache that ImageExists
 * fills. When a size is asked for and the plain name is not listed, it looks for a sized variant
 * or scales the unsized image down. Both caches live in fields and are filled once, on the first
 * call that finds them empty.
 */
using System;
using Torsalin.GenUI.Interfaces;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;

namespace Torsalin.GenUI.Helper
{
    public class WPFImageResolver : IUIImageResolver
    {
        /// <summary>
        /// The prefixes are tried in array order, and the first one that yields an image wins.
        /// </summary>
        string[] imagePrefix;
        /// <summary>
        /// Maps lower-cased resource names to their real names; it is filled only from the prefix
        /// of the first ImageExists call.
        /// </summary>
        Dictionary<string, string> images = new Dictionary<string, string>();
        /// <summary>
        /// Maps upper-cased resource names of the executing assembly to their real names, so the
        /// sized lookup ignores case.
        /// </summary>
        Dictionary<string, string> sizedImages = new Dictionary<string, string>();
        Dictionary<string, HashSet<string>> resources = new Dictionary<string, HashSet<string>>();

        public WPFImageResolver()
        {
            this.imagePrefix = new[] { "Images", "Torsalin/Win/Images"};
        }

        public WPFImageResolver(string imagePrefix)
        {
            this.imagePrefix = new[] { imagePrefix };
        }

        public WPFImageResolver(params string[] imagePrefixList)
        {
            this.imagePrefix = imagePrefixList;
        }

        #region IUIImageResolver Members

        public ImageSource Resolve(string imageName)
        {
            foreach (var pref in imagePrefix)
            {
                var res = Resolve(pref, imageName, 0);
                if (res != null)
                    return res;
            }
            return null;
        }

        public ImageSource Resolve(string imageName, int desireSize)
        {
            foreach (var pref in imagePrefix)
            {
                var res = Resolve(pref, imageName, desireSize);
                if (res != null)
                    return res;
            }
            return null;
        }

        #endregion
        ImageSource Resolve(string imagePrefix, string imageName, int desireSize)
        {
            string resourcePath = "pack://application:,,,/";
            
            // Slashes become dots, so prefix "Torsalin/Win/Images" with name "a.png" gives
            // "Torsalin.Win.Images.a.png".
            var resName = imagePrefix.Replace('/', '.') + "." + imageName;
            if (!ImageExists(imagePrefix, imageName))
            {
                int pos = imageName.LastIndexOf(".");
                var ext = pos != -1 ? imageName.Substring(pos) : null;
                var nameWithoutExt = pos == -1 ? imageName : imageName.Substring(0, pos);
                
                if( desireSize != 0 )
                {
                    var foundSizedImage = false;
                    if (sizedImages.Count == 0)
                    {
                        sizedImages = Assembly.GetExecutingAssembly().GetManifestResourceNames().ToDictionary(k => k.ToUpper(), v => v);
                    }
                    // For example, prefix "Images", name "save.png" and size 16 give the key
                    // "IMAGES.SAVE_16.PNG"; a hit replaces resName with the resource's own
                    // spelling.
                    var foundName = String.Format("{0}.{1}_{2}{3}", imagePrefix, nameWithoutExt, desireSize, ext).Replace("/", ".").ToUpper();
                    if (sizedImages.TryGetValue(foundName, out string foundValue))
                    {
                        resName = foundValue;
                        foundSizedImage = true;
                    }

                    // With no sized variant, the name is retried without its extension at size 0.
                    // A bitmap whose smaller side exceeds the size is scaled to a square of that
                    // size. A miss falls back to every prefix at size 0.
                    if ( !foundSizedImage)
                    {
                        var result = Resolve(imagePrefix, nameWithoutExt, 0);
                        if (result != null)
                        {
                            if (result is BitmapImage bitmap && Math.Min((int)bitmap.Height, (int)bitmap.Width) > desireSize)
                                return Utils.ResizeImage(result as BitmapImage, desireSize, desireSize);
                            else
                                return result;
                        }
                        else
                            return Resolve(imageName, 0);
                    }
                }
            }
            // This line is also reached for an unlisted name at size 0; a zero-width image is
            // reported as null.
            var image = new BitmapImage(new Uri(resourcePath + resName, UriKind.Absolute));
            if (image.Width != 0)
                return image;
            return null;
        }

        bool ImageExists(string imagePrefix, string imageName)
        {
            var resName = imagePrefix.Replace('/', '.') + "." + imageName;
            if (images.Count == 0)
            {
                foreach (var name in GetResourceNames(imagePrefix))
                    images[name.ToLower()] = name;
            }
            // The exact, case-sensitive name is compared against the stored values.
            var nameKey = images.FirstOrDefault(i => i.Value == resName).Key;
            if (nameKey != null)
                return true;

            return false;
        }

        static string[] GetResourceNames(object prefix)
        {
            // Only the first assembly not named System* that has any resource under the prefix
            // (compared case-insensitively) is used; an assembly that throws is skipped.
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies().Where(x=>!x.FullName.StartsWith("System")))
            {
                try
                {
                    var pprefix = prefix;

                    var result = asm.GetManifestResourceNames().Where(item => item.StartsWith($"{pprefix}", StringComparison.OrdinalIgnoreCase)).ToArray();
                    if (result.Length > 0)
                        return result;
                }
                catch { }
            }
            return new string[0];
        }
    }
}
