using System;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace Torsalin.Gis.MapX.Forms
{
    /// <summary>
    /// Экспорт карты в рисунок: файл, размер рисунка и масштаб
    /// </summary>
    public class ExportFrm : Form
    {
        private readonly MapController mapController;
        private readonly NumericUpDown numScale = new NumericUpDown { Minimum = 0, Maximum = 100000, DecimalPlaces = 4, Dock = DockStyle.Top };
        private readonly NumericUpDown numWidth = new NumericUpDown { Minimum = 16, Maximum = 10000, Value = 1024, Dock = DockStyle.Top };
        private readonly NumericUpDown numHeight = new NumericUpDown { Minimum = 16, Maximum = 10000, Value = 768, Dock = DockStyle.Top };

        public ExportFrm(MapController mapController, double zoom, double paperWidth)
        {
            this.mapController = mapController;
            Text = "Экспорт карты в рисунок";
            Width = 300;
            Height = 240;
            StartPosition = FormStartPosition.CenterParent;

            var btnSave = new Button { Text = "Сохранить...", Dock = DockStyle.Bottom };
            btnSave.Click += btnSave_Click;
            Controls.Add(btnSave);
            Controls.Add(numHeight);
            Controls.Add(new Label { Text = "Высота, точек", Dock = DockStyle.Top });
            Controls.Add(numWidth);
            Controls.Add(new Label { Text = "Ширина, точек", Dock = DockStyle.Top });
            Controls.Add(numScale);
            Controls.Add(new Label { Text = "Масштаб", Dock = DockStyle.Top });

            // Тот же множитель, что и при копировании карты в буфер обмена.
            if (paperWidth > 0)
                numScale.Value = (decimal)Math.Min(100000, zoom / (paperWidth * 100d));
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            using (var dialog = new SaveFileDialog { Filter = "PNG|*.png|JPEG|*.jpg|BMP|*.bmp|GIF|*.gif|TIFF|*.tif" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                ImageFormat format;
                switch (Path.GetExtension(dialog.FileName).ToLowerInvariant())
                {
                    case ".jpg": format = ImageFormat.Jpeg; break;
                    case ".bmp": format = ImageFormat.Bmp; break;
                    case ".gif": format = ImageFormat.Gif; break;
                    case ".tif": format = ImageFormat.Tiff; break;
                    default: format = ImageFormat.Png; break;
                }
                mapController.ExportMap(null, (double)numScale.Value, format, dialog.FileName, (int)numWidth.Value, (int)numHeight.Value);
            }
            DialogResult = DialogResult.OK;
        }
    }
}
