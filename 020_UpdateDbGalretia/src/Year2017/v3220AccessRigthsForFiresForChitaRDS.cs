using System;
using ELNOVIK.Migrator.Framework;
using System.Data;

namespace UpdateDb.Galretia.Year2017
{
    /// <summary>
    /// Добавление в базу столбцов, необходимых для увеличения информации о пожаре Читы - две группы столбцов:
    /// убытки леса, потеря напада плодовых культур и ягодников,
    /// стоимость древисины, а так же ликвидная древесина - часть которой входит в лес, часть - в продукцию
    /// </summary>
    [Migration(3220)]
    public class v3220AccessRigthsForFiresForChitaRDS : IMigration
    {
        #region Fields & props

        /// <summary>
        /// These columns hold fire-loss figures in cubic metres, roubles and hectares, as their
        /// suffixes show.
        /// </summary>
        SchemaQualifiedObjectName firesTbl = new SchemaQualifiedObjectName
        {
            Schema = "dbo",
            Name = "Fires"

        };
        
       string[] columnNames = new string[]
               {
                   "LossOfWoodM3", "LossOfWoodRub", "YoungForestLossHa", "YoungForestLossRub", "ProductsLossRub",
                   "IncludingHarvestedWoodM3", "IncludingHarvestedWoodRub"
               };

        public ITransformationProvider Database { get; set; }
        public string Name
        {
            get { return "Добавление пользователя диспетчера РДС, группы пользователей - РДС Читы, для ограничения доступа к пожарам"; }
        }
        #endregion

        public void Apply()
        {
            if (Database.TableExists(firesTbl))
            {
                foreach (string columnName in columnNames)
                {
                    // Each column is added only if missing, so rerunning the migration is
                    // harmless; all columns are nullable doubles with no default.
                    if (!Database.ColumnExists(firesTbl, columnName)) Database.AddColumn(firesTbl, new Column(columnName, new ColumnType(DbType.Double), ColumnProperty.Null, null));
                }
            }
        }

        public void Revert()
        {
            
        }
    }
}
