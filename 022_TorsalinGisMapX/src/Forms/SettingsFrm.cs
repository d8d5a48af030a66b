using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace Torsalin.Gis.MapX.Forms
{
    /// <summary>
    /// Настройки карты: выбор файла карты (*.gst) и сопоставления параметров поиска слоям и полям
    /// </summary>
    public class SettingsFrm : Form
    {
        private readonly MapController mapController;
        private readonly TextBox txtMapPath = new TextBox { Dock = DockStyle.Fill };
        private readonly DataGridView gridParams = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false };

        public SettingsFrm(MapController mapController)
        {
            this.mapController = mapController;
            Text = "Настройки карты";
            Width = 600;
            Height = 400;
            StartPosition = FormStartPosition.CenterParent;

            var btnBrowse = new Button { Text = "...", Dock = DockStyle.Right, Width = 30 };
            btnBrowse.Click += btnBrowse_Click;
            var pnlPath = new Panel { Dock = DockStyle.Top, Height = 24 };
            pnlPath.Controls.Add(txtMapPath);
            pnlPath.Controls.Add(btnBrowse);

            var btnOk = new Button { Text = "OK", Dock = DockStyle.Right };
            btnOk.Click += btnOk_Click;
            var btnCancel = new Button { Text = "Отмена", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
            var pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            pnlButtons.Controls.Add(btnOk);
            pnlButtons.Controls.Add(btnCancel);

            Controls.Add(gridParams);
            Controls.Add(pnlPath);
            Controls.Add(pnlButtons);
            AcceptButton = btnOk;
            CancelButton = btnCancel;

            txtMapPath.Text = mapController.CurrentMapPath;
            gridParams.DataSource = mapController.MappingParameters;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = "Карта MapX|*.gst" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    txtMapPath.Text = dialog.FileName;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Другая карта загружается (её параметры читаются при загрузке); для той же карты
            // сохраняются изменённые сопоставления.
            if (txtMapPath.Text != mapController.CurrentMapPath)
            {
                if (Path.GetExtension(txtMapPath.Text) != ".gst" || !File.Exists(txtMapPath.Text))
                {
                    MessageBox.Show("Файл карты не найден.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                mapController.LoadMap(txtMapPath.Text);
            }
            else if (mapController.MappingParameters != null)
            {
                MappingParameter.SaveMappingParameters(mapController.MappingParameters, txtMapPath.Text);
                mapController.SetMappingParameters();
            }
            DialogResult = DialogResult.OK;
        }
    }
}
