using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Priravo.Common.Model
{
    /// <summary>
    ///     Параметры копирования годавого справочника
    /// </summary>
    [DataContract]
    public class DictionariesCopyRequest
    {
        #region Properties

        /// <summary>
        /// May be null; read it only through DictionariesToCopy.
        /// </summary>
        private List<string> dictionariesToCopy;

        /// <summary>Год-источник</summary>
        [DataMember]
        public int SourceYear { get; set; }

        /// <summary>Год-цель</summary>
        [DataMember]
        public int DestYear { get; set; }

        /// <summary>Какие справочники нужно скопировать</summary>
        [DataMember]
        public IList<string> DictionariesToCopy
        {
            // Created lazily, so the getter never returns null, even when deserialization leaves
            // the field unset.
            get => dictionariesToCopy ?? (dictionariesToCopy = new List<string>());
            // Copies the incoming list so this request never shares the caller's instance. A null
            // value stays null until the next get replaces it with an empty list.
            private set => dictionariesToCopy = value == null ? null : new List<string>(value);
        }

        /// <summary>Копировать все поддерживаемые справочники</summary>
        [DataMember]
        public bool CopyAllDictionaries { get; set; } = false;
        
        /// <summary>Сохранить данные для соответствующего года</summary>
        [DataMember]
        public bool TestDictionariesForYearOnly { get; set; } = true;
        
        [DataMember]
        public string ClientIdent { get; set; }
        
        [DataMember]
        public string TaskId { get; set; }

        /// <summary>Территории для которых требуется проверка приналежности НВОС к ней</summary>
        [DataMember] public string TerCodes { get; set; }

            #endregion
        }
    }
