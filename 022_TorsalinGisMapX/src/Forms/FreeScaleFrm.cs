using System;
using System.Windows.Forms;

namespace Torsalin.Gis.MapX.Forms
{
    /// <summary>
    /// Выбор произвольного масштаба (1 см = N км) и центра карты
    /// </summary>
    public class FreeScaleFrm : Form
    {
        private readonly MapController mapController;
        private readonly NumericUpDown numLat = new NumericUpDown { Minimum = -90, Maximum = 90, DecimalPlaces = 6, Dock = DockStyle.Top };
        private readonly NumericUpDown numLon = new NumericUpDown { Minimum = -180, Maximum = 180, DecimalPlaces = 6, Dock = DockStyle.Top };
        private readonly NumericUpDown numScale = new NumericUpDown { Minimum = 0, Maximum = 100000, DecimalPlaces = 3, Dock = DockStyle.Top };

        public FreeScaleFrm(double centerY, double centerX, int zoom, double paperWidth, MapController mapController)
        {
            this.mapController = mapController;
            Text = "Произвольный масштаб";
            Width = 300;
            Height = 220;
            StartPosition = FormStartPosition.CenterParent;

            var btnOk = new Button { Text = "OK", Dock = DockStyle.Bottom };
            btnOk.Click += btnOk_Click;
            Controls.Add(btnOk);
            Controls.Add(numScale);
            Controls.Add(new Label { Text = "Масштаб, км в 1 см", Dock = DockStyle.Top });
            Controls.Add(numLon);
            Controls.Add(new Label { Text = "Долгота", Dock = DockStyle.Top });
            Controls.Add(numLat);
            Controls.Add(new Label { Text = "Широта", Dock = DockStyle.Top });
            AcceptButton = btnOk;

            numLat.Value = (decimal)Math.Max(-90, Math.Min(90, centerY));
            numLon.Value = (decimal)Math.Max(-180, Math.Min(180, centerX));
            // Обратно формуле MapController.ZoomTo: zoom = ширина бумаги * масштаб / 10 * 1000.
            if (paperWidth > 0)
                numScale.Value = (decimal)Math.Min(100000, zoom * 10 / (paperWidth * 1000));
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            mapController.ZoomTo(new Data.Gis.Model.GeoObject.Geometries.Point((double)numLon.Value, (double)numLat.Value), null, (double)numScale.Value);
            DialogResult = DialogResult.OK;
        }
    }
}
