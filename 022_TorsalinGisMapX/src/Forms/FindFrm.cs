using System;
using System.Data;
using System.Windows.Forms;
using MapXLib;

namespace Torsalin.Gis.MapX.Forms
{
    /// <summary>
    /// Поиск объектов карты по тексту в слоях и полях, заданных в параметрах сопоставления
    /// </summary>
    public class FindFrm : Form
    {
        private readonly MapController mapController;
        private readonly TextBox txtFind = new TextBox { Dock = DockStyle.Fill };
        private readonly ListBox lstResult = new ListBox { Dock = DockStyle.Fill };

        public FindFrm(MapController mapController)
        {
            this.mapController = mapController;
            Text = "Поиск объектов";
            Width = 400;
            Height = 400;

            var btnFind = new Button { Text = "Найти", Dock = DockStyle.Right };
            btnFind.Click += btnFind_Click;
            var pnlFind = new Panel { Dock = DockStyle.Top, Height = 24 };
            pnlFind.Controls.Add(txtFind);
            pnlFind.Controls.Add(btnFind);
            Controls.Add(lstResult);
            Controls.Add(pnlFind);
            AcceptButton = btnFind;
            lstResult.DoubleClick += lstResult_DoubleClick;
        }

        private void btnFind_Click(object sender, EventArgs e)
        {
            lstResult.Items.Clear();
            if (txtFind.Text.Trim() == string.Empty) return;
            foreach (DataRow dr in mapController.MappingParameters.Rows)
            {
                string layerName = dr["LayerName"].ToString();
                string fieldName = dr["FieldName"].ToString();
                if (layerName == string.Empty || fieldName == string.Empty) continue;
                Layer layer = mapController.Map.Layers[layerName];
                // KeyValue читается из поля KeyField, поэтому оно на время поиска переключается на
                // сопоставленное поле.
                string oldKeyField = layer.KeyField;
                layer.KeyField = fieldName;
                Features features = layer.AllFeatures;
                for (int i = 1; i <= features.Count; i++)
                {
                    Feature feature = features[i];
                    if (feature.KeyValue != null && feature.KeyValue.IndexOf(txtFind.Text.Trim(), StringComparison.OrdinalIgnoreCase) >= 0)
                        lstResult.Items.Add(new FoundItem(dr["ParamName"] + ": " + feature.KeyValue, feature.CenterX, feature.CenterY));
                }
                layer.KeyField = oldKeyField;
            }
            if (lstResult.Items.Count == 0)
                lstResult.Items.Add("Объекты не найдены");
        }

        private void lstResult_DoubleClick(object sender, EventArgs e)
        {
            var item = lstResult.SelectedItem as FoundItem;
            if (item != null)
                mapController.ZoomTo(new Data.Gis.Model.GeoObject.Geometries.Point(item.X, item.Y), mapController.Map.Zoom, null);
        }

        private class FoundItem
        {
            private readonly string text;
            public readonly double X, Y;
            public FoundItem(string text, double x, double y) { this.text = text; X = x; Y = y; }
            public override string ToString() { return text; }
        }
    }
}
