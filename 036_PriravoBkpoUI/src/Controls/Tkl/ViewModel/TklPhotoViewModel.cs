/*
 * Holds a photo's file info and a small decoded preview, both built once in the constructor.
 */
using System;
using System.IO;
using Torsalin.UI.MVVM;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Priravo.Bkpo.UI.Controls.Tkl.ViewModel
{
	public class TklPhotoViewModel
	{
		#region Properties
		public FileInfo PhotoInfo { get; private set; }

		public ImageSource Photo { get; private set; }
		#endregion

		#region Constructs
		public TklPhotoViewModel( string fileName )
		{
			PhotoInfo = new FileInfo(fileName);
			Photo = GetThumbnail(fileName);
		}
		#endregion

		#region Interfaces
		private ImageSource GetThumbnail( string fileName )
		{
			var bitmapImage = new BitmapImage();

			bitmapImage.BeginInit();
			// OnLoad reads the whole image at EndInit, so the file is not kept open; setting only
			// the height to 64 keeps the aspect ratio.
			bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
			bitmapImage.DecodePixelHeight = 64;
			// new Uri throws on a relative path, so fileName must be absolute.
			bitmapImage.UriSource = new Uri(fileName);
			bitmapImage.EndInit();
			// A frozen image is read-only and can be used from other threads.
			bitmapImage.Freeze();

			return bitmapImage;
		}
		#endregion
	}
}
