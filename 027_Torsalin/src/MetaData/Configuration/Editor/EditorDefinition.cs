using System.Runtime.Serialization;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.MetaData.Interfaces;
using System.Collections.Generic;

namespace Torsalin.MetaData.Configuration.Editor
{
    /// <summary>
    /// A serializable description of a client editor: its name, caption, data object, editor kind
    /// and flags. It is not registered with RegisterAsKnownType the way the rules are.
    /// </summary>
    [DataContract]
    public class EditorDefinition : IConfiguration
    {
        private string name;
        private string caption;
        private string captionFormat;
        private DataSourceDefinition captionDataSource;
        private string dodName;
        private ObjectDefinition dod;
        private string type;
        private List<IConfiguration> items;
        private EditorKind editorKind;
        private bool isDefault;
        private bool refreshOnReopen;
        private bool findByNameOnly;
        private bool useEditorPageSpecialManager;

        #region Свойства

        /// <summary>
        /// Уникальное имя редактора на клиенте.
        /// </summary>
        [DataMember]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Заголовок редактора.
        /// </summary>
        [DataMember]
        public string Caption
        {
            get
            {
                return caption;
            }
            set
            {
                caption = value;
            }
        }

        /// <summary>
        /// Описание формата подставляемого в заголовок значения.
        /// </summary>
        [DataMember]
        public string CaptionFormat
        {
            get
            {
                return captionFormat;
            }
            set
            {
                captionFormat = value;
            }
        }

        /// <summary>
        /// Источник данных для подстановки вместо условий в строку заголовка.
        /// </summary>
        [DataMember]
        public DataSourceDefinition CaptionDataSource
        {
            get
            {
                return captionDataSource;
            }
            set
            {
                captionDataSource = value;
            }
        }

        /// <summary>
        /// Имя DOD объекта, по которому выполняется выборка данных для табличного представления данных.
        /// </summary>
        [DataMember]
        public string DodName
        {
            get
            {
                return dodName;
            }
            set
            {
                dodName = value;
            }
        }

        /// <summary>
        /// DOD объекта, по которому выполняется выборка данных для табличного представления данных.
        /// </summary>
        [DataMember]
        public ObjectDefinition Dod
        {
            get
            {
                return dod;
            }
            set
            {
                dod = value;
            }
        }

        /// <summary>
        /// Тип редактора объекта на клиенте.
        /// </summary>
        [DataMember]
        public string Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }

        /// <summary>
        /// This has a private setter, so only the data contract serializer or this class can fill
        /// it. No constructor creates the list, so it stays null unless it was deserialized.
        /// </summary>
        [DataMember]
        public List<IConfiguration> Items
        {
            get
            {
                return items;
            }
            private set
            {
                items = value;
            }
        }

        /// <summary>
        /// Признак того, что можно делать ввод а не только просмотр данных в редакторе
        /// </summary>
        [DataMember]
        public EditorKind EditorKind
        {
            get
            {
                return editorKind;
            }
            set
            {
                editorKind = value;
            }
        }

        /// <summary>
        /// Признак того, что редактор является основным для типа данных, указанного в атрибуте редактора Type
        /// </summary>
        [DataMember]
        public bool IsDefault
        {
            get
            {
                return isDefault;
            }
            set
            {
                isDefault = value;
            }
        }

        /// <summary>
        /// Признак того, что данные по ключу необходимо перезаполнить с сервера (при повторном открытии редактора)
        /// </summary>
        [DataMember]
        public bool RefreshOnReopen
        {
            get
            {
                return refreshOnReopen;
            }
            set
            {
                refreshOnReopen = value;
            }
        }

        /// <summary>
        /// Подставлять в заголовок только значение атрибута Name. В противном случае подставляются атрибуты Code и Name.
        /// </summary>
        [DataMember]
        public bool FindByNameOnly
        {
            get
            {
                // Only the caption content depends on this flag; it has no effect on anything else
                // in this class.
                return findByNameOnly;
            }
            set
            {
                findByNameOnly = value;
            }
        }

        /// <summary>
        /// Признак того, что для данного объекта определен собственный адаптер
        /// </summary>
        [DataMember]
        public bool UseEditorPageSpecialManager
        {
            get
            {
                return useEditorPageSpecialManager;
            }
            set
            {
                useEditorPageSpecialManager = value;
            }
        }
        #endregion

        #region IConfiguration Members

        /// <summary>
        /// Always returns an empty set, even when Items holds elements, so a traversal that walks
        /// through GetChildElements never reaches Items.
        /// </summary>
        public IEnumerable<IConfiguration> GetChildElements()
        {
            return new IConfiguration[] { };
        }

        #endregion

    }
}
