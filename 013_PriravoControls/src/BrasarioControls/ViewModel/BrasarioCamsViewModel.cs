using System.Collections.ObjectModel;
using Priravo.Common.Brasario.Model;
using Data.Galretia.Model.Old;
using Torsalin.UI.MVVM;

namespace Priravo.Controls.BrasarioControls.ViewModel
{
    /// <summary>
    /// Список камер Брасарио: BrasarioClientListner заполняет его ответом сервера и скрывает ожидание.
    /// </summary>
    public class BrasarioCamsViewModel : XceedGridViewModelBase<YasenOldEntities>
    {
        private ObservableCollection<Camera> brasarioCameras;

        public ObservableCollection<Camera> BrasarioCameras
        {
            get { return brasarioCameras; }
            set
            {
                brasarioCameras = value;
                RaisePropertyChanged("BrasarioCameras");
            }
        }
    }
}
