/*
 * Shows geotagging progress for a PhotoViewer: AttachToPhotoViewer stores the viewer and makes it
 * the DataContext, so the markup's bindings read from it. The handlers for the buttons, the
 * DataContext change and the geotag finish all have empty bodies.
 */
using System.Windows;
using System.Windows.Controls;
using System.Data.Common;
using Torsalin.UI.WPF.Card;
using Torsalin.UI.WPF.Grids;
using Priravo.BkpoUI.Data.Model;
using Torsalin.Common.Log;
using Data.Galretia.Model;
using Priravo.BkpoUI.Data.Services;
using Player.GeoTag;
using Torsalin.Common;
using Data.Galretia.ModelDirectory;

namespace Priravo.Bkpo.UI.Controls.Photo
{
    /// <summary>
    /// Interaction logic for GeoTagProgressForm.xaml
    /// </summary>
    public partial class GeoTagProgressForm : UserControl
    {
        private PhotoViewer photoViewer;

        public GeoTagProgressForm()
        {
            InitializeComponent();

            this.DataContextChanged += new DependencyPropertyChangedEventHandler(GeoTagProgressForm_DataContextChanged);
        }

        void GeoTagProgressForm_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Setting DataContext raises DataContextChanged, whose handler takes no action.
        /// </summary>
        public void AttachToPhotoViewer(PhotoViewer photoViewer)
        {
            this.photoViewer = photoViewer;
            this.DataContext = photoViewer;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void OnGeoTagFinish(GeoTagProcess gtProcc)
        {
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
