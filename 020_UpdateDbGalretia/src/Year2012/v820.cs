using System;
using ELNOVIK.Migrator.Framework;
using System.Data;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(820)]
    public class v820 : IMigration
    {
        private SchemaQualifiedObjectName Leshoz = new SchemaQualifiedObjectName
        {
            Schema = "dbo",
            Name = "Leshoz"
        };
        /// <summary>
        /// Гетер и сетер объекта работы с БД (необходимо только прописать)
        /// </summary>
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Добавление поля принадлежности к центрально-экологической зоне оз. Байкал для Бурятии";
            }
        }

        /// <summary>
        /// Метод выполняет основную работу
        /// </summary>
        public void Apply()
        {
            // The column is nullable, and only the listed forestry codes are set to true. All
            // others stay null, not false.
            Database.AddColumn(Leshoz, new Column("IsBaikal", new ColumnType(DbType.Boolean), ColumnProperty.Null));
            Database.Update(Leshoz, new string[] { "IsBaikal" }, new string[] { "true" }, "cod_leshoz in ('06402', '06403', '06417', '06419', '06431', '06435', '06494', '06495', '06497')");

        }

        /// <summary>
        /// Метод отменяет результат выполнения метода Apply
        /// </summary>
        public void Revert()
        {
            Database.RemoveColumn(Leshoz, "IsBaikal");
        }
    }
}
