using System;
using System.ComponentModel;
using Data.Galretia.Model.Old;
using Torsalin.Common.Attributes;

namespace Priravo.Client.ViewModel
{
    /// <summary>
    /// Ответственный за данные: абонент, назначенный на значение свойства сущности (например,
    /// пожары по коду авиаотделения alo_bzo). Собирает в одну строку DataOwnerQueryAbonent, его
    /// DataOwnerQueryValue и DataOwnerQuery; Property1ValueName заполняет экран из справочника.
    /// </summary>
    [ModelDod("DataOwnerQueryAbonent")]
    public class DataOwnerQueryAbonentVM : INotifyPropertyChanged
    {
        private string entityType;
        private string property1Name;
        private string property1Value;
        private string property1ValueName;
        private C_Abonent abonent;

        public DataOwnerQueryAbonentVM(DataOwnerQueryAbonent doqa)
        {
            DataOwnerQueryAbonentId = doqa.DataOwnerQueryAbonentId;
            DataOwnerQueryValueId = doqa.DataOwnerQueryValueId;
            abonent = doqa.C_Abonent;
            var value = doqa.DataOwnerQueryValue;
            if (value != null)
            {
                DataOwnerQueryId = value.DataOwnerQueryId;
                property1Value = value.Property1Value;
                if (value.DataOwnerQuery != null)
                {
                    entityType = value.DataOwnerQuery.EntityType?.ToString();
                    property1Name = value.DataOwnerQuery.Property1Name;
                }
            }
        }

        public Guid DataOwnerQueryAbonentId { get; set; }

        public Guid DataOwnerQueryValueId { get; set; }

        public Guid DataOwnerQueryId { get; set; }

        [ModelDod("Тип данных")]
        public string EntityType
        {
            get { return entityType; }
            set { entityType = value; OnPropertyChanged("EntityType"); }
        }

        [ModelDod("Свойство")]
        public string Property1Name
        {
            get { return property1Name; }
            set { property1Name = value; OnPropertyChanged("Property1Name"); }
        }

        public string Property1Value
        {
            get { return property1Value; }
            set { property1Value = value; OnPropertyChanged("Property1Value"); }
        }

        [ModelDod("Значение")]
        public string Property1ValueName
        {
            get { return property1ValueName; }
            set { property1ValueName = value; OnPropertyChanged("Property1ValueName"); }
        }

        [ModelDod("Абонент")]
        public C_Abonent Abonent
        {
            get { return abonent; }
            set { abonent = value; OnPropertyChanged("Abonent"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
