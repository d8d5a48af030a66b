/*
 * A panel that compares a clock time set on four spinners with a photo's EXIF time and sends the
 * geotag request to an attached PhotoViewer. While the panel is loaded, a one-second timer shows
 * both times and their difference. The button passes the spinner values, checkbox state and author
 * text to PhotoViewer.GeoTag. Unloaded disposes the timer, and a later Loaded creates a new one.
 * AttachToPhotoViewer must run before the first tick or click, because both dereference
 * photoViewer.
 */
#pragma warning disable 1591

namespace Priravo.Bkpo.UI.Controls.Photo
{
	using System;
	using System.Timers;
	using System.Windows;
	using System.Windows.Controls;
	
	using Torsalin;

	public partial class GeoTagPanel : UserControl, IDisposable
	{
		private Timer tmr;
		/// <summary>
		/// Added to the photo's EXIF time on each tick.
		/// </summary>
		private TimeSpan creationPhotoTimeShift;
		private PhotoViewer photoViewer;

        public GeoTagPanel()
        {
            this.InitializeComponent();            
        }

        public void AttachToPhotoViewer(PhotoViewer photoViewer)
        {
            this.photoViewer = photoViewer;
        }

        private void GeoTagPanel_Unloaded(Object sender, RoutedEventArgs e)
        {
            this.Dispose();
        }

        private void GeoTagPanel_Loaded(Object sender, RoutedEventArgs e)
        {
            // Resets the flag so that Dispose after a reload stops this new timer.
            this._disposed = false;
            this.tmr = new Timer(1000);
            this.tmr.Elapsed += this.tmr_Elapsed;
            this.tmr.Start();
        }

        private void tmr_Elapsed(Object sender, ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed off the UI thread, so the spinners and text
            // blocks are read and written through the Dispatcher.
            this.Dispatcher.Invoke
            (
                delegate()
                {
                    // With spinners 1, 2, 3 and 4, this gives 02:03:04 tomorrow.
                    var systemDate = DateTime.Today.AddDays(this.updDay.Value.Value).AddHours(this.updHour.Value.Value).AddMinutes(this.updMinute.Value.Value).AddSeconds(this.updSecond.Value.Value);
                    var photoTime = this.photoViewer.ExifDateTime + this.creationPhotoTimeShift;

                    this.txtCompTime.Text = systemDate.ToLongTimeString();
                    this.txtPhotoTime.Text = photoTime.ToLongTimeString();

                    var dt = systemDate - photoTime;

                    // Floor rounds toward negative infinity: 2.5 s becomes 2, and −2.5 s becomes
                    // −3.
                    this.updPossibleInterval.Value = (Int32)System.Math.Floor(dt.TotalSeconds);
                }
            );
        }

        private void Button_Click(Object sender, RoutedEventArgs e)
        {
            // If any spinner is empty, nothing is tagged and the panel stays visible.
            if (this.updDay.Value.HasValue == false || this.updHour.Value.HasValue == false || this.updMinute.Value.HasValue == false || this.updSecond.Value.HasValue == false)
            {
                return;
            }
            this.photoViewer.GeoTag(this.updDay.Value.Value, this.updHour.Value.Value, this.updMinute.Value.Value, this.updSecond.Value.Value, this.chkLabelPhoto.IsChecked == true, this.txtAuthor.Text);
            this.Visibility = Visibility.Hidden;
        }

        private void UserControl_Loaded(Object sender, RoutedEventArgs e)
        {
        }

	    public void Dispose()
	    {
		    this.Dispose(true);
		    GC.SuppressFinalize(this);
	    }

        private Boolean _disposed;

	    /// <summary>
	    /// The flag makes repeated Unloaded calls harmless; the timer is stopped and disposed.
	    /// </summary>
	    protected virtual void Dispose(Boolean disposing)
	    {
		    if (this._disposed == false)
		    {
			    if (disposing == true)
			    {
				    this.tmr.Stop();
				    this.tmr.Dispose();
			    }
				
				this._disposed = true;
		    }
	    }
	}
}
