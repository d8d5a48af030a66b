/*
 * Turns a newline-separated media string into a list of photo view models for a binding, and back
 * again. GetPhotoPath parses the string and Convert wraps each path in a TklPhotoViewModel.
 * ConvertBack and both GetMediaString overloads join entries, each followed by a newline.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using Torsalin.UI.MVVM;

namespace Priravo.Bkpo.UI.Controls.Tkl.ViewModel
{
	public class TklPhotoConverter : IValueConverter
	{
		/// <summary>
		/// Reverse of GetMediaString: one path per line; null or blank media gives null.
		/// </summary>
		public static List<string> GetPhotoPath( string media )
		{
			if( string.IsNullOrWhiteSpace(media) )
				return null;
			// Trim also strips a carriage return, so "a.jpg\r\n b.jpg \n\n" gives ["a.jpg",
			// "b.jpg"].
			return media.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).Where(x => x.Length > 0).ToList();
		}

		public static string GetMediaString( List<FileInfo> photos )
		{
			// Starts as null, so an empty list returns null rather than an empty string.
			string result = null;
			photos.ForEach(x => result += (x.Name + "\n"));
			return result;
		}

		public static string GetMediaString( List<string> photos )
		{
			string result = null;
			photos.ForEach(x => result += (x + "\n"));
			return result;
		}

		public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
		{
			if( value is string )
			{
				var photos = GetPhotoPath(value as string);
				if( photos == null )
					return null;

				return new ListViewModel<TklPhotoViewModel>(photos.Select(x => new TklPhotoViewModel(x)));
			}

			return null;
		}

		public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
		{
			if( value is ListViewModel<TklPhotoViewModel> )
			{
				// Starts empty, so an empty list gives an empty string; only PhotoInfo.Name is
				// written, without the directory.
				string result = string.Empty;
				( value as ListViewModel<TklPhotoViewModel> ).ForEach(x => result += (x.PhotoInfo.Name + "\n"));
				return result;
			}

			return null;
		}
	}
}
