using System.Collections.ObjectModel;
using Priravo.Common.Brasario.Model;
using Data.Galretia.Model.Old;
using Torsalin.UI.MVVM;

namespace Priravo.Controls.BrasarioControls.ViewModel
{
    /// <summary>
    /// Список пожаров Брасарио: BrasarioClientListner заполняет его ответом сервера и скрывает ожидание.
    /// </summary>
    public class BrasarioFiresViewModel : XceedGridViewModelBase<YasenOldEntities>
    {
        private ObservableCollection<Fire> brasarioFires;

        public ObservableCollection<Fire> BrasarioFires
        {
            get { return brasarioFires; }
            set
            {
                brasarioFires = value;
                RaisePropertyChanged("BrasarioFires");
            }
        }
    }
}
