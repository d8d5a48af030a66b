using System.Collections.Generic;
using System.ComponentModel;
using Mapsui.Layers;
using Torsalin.Gis.Tile.Model;

namespace Torsalin.Gis.Tile.Controls.Model
{
    /// <summary>
    /// Слой карты в списках выбора (подложки, подписи, пользовательские слои)
    /// </summary>
    public class LayerItemUi : INotifyPropertyChanged
    {
        private bool isChecked;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary> Основной слой </summary>
        public ILayer Layer { get; set; }

        /// <summary> Все слои источника (папка shape-файлов даёт несколько) </summary>
        public List<ILayer> Layers { get; } = new List<ILayer>();

        /// <summary> Слой подписей </summary>
        public LabelLayer Label { get; set; }

        public string Caption { get; set; }

        public int LayerOpacity { get; set; }

        public LayerType LayerType { get; set; }

        public TileSourceConfig2 TileSourceConfig { get; set; }

        /// <summary> Сообщает списку, что свойства слоя изменились </summary>
        public void Update()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
        }

        /// <summary> Слой включён (галочка в меню) </summary>
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsChecked)));
            }
        }
    }
}
