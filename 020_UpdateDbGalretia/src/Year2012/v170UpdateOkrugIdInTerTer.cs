/*
 * Rewrites Ter.OkrugId for the same eight lists of ter codes that migration 110 filled, giving
 * each list the id of one of the eight okrug rows inserted there. It needs the OkrugId column and
 * those ids to exist already, since the foreign key from migration 110 checks every value written.
 * Revert does nothing, so rolling back leaves these values in place.
 */
namespace UpdateDb.Galretia.Year2012
{
    using Torsalin.Common;
    using ELNOVIK.Migrator.Framework;

    /// <summary>
    /// Миграция создана 2012/09/07 14:34:54
    /// </summary>
    /// <remarks>
    /// Изменяет БД YaSender.
    /// </remarks>
    [ELNOVIK.Migrator.Framework.Migration(170)]
    public class v170UpdateOkrugIdinTerTer : IMigration
    {
        /// <summary>
        /// Провайдер БД
        /// </summary>
        public ITransformationProvider Database { get; set; }

        /// <summary>
        /// Описание миграции
        /// </summary>
        public string Name
        {
            get
            {
                return @"Обновление справочника dbo.Ter, выставляется верное значение поля OkrugId";
            }
        }

        /// <summary>
        /// Выполнение миграции
        /// </summary>
        public void Apply()
        {
            //Обновление поля OkrugId
            Database.Update("Ter", new[] { "OkrugId" }, new[] { "D7нR:{1%zu" }, @"ter in ('20', '24', '14', '15', '28', '17', '29', '66', '68', '70', '34', '42', '38', '54', '61', '78', '46')");
            // This list gets the id of the row inserted with cod 2.
            Database.Update("Ter", new[] { "OkrugId" }, new[] { "D7нR;E1%мt" }, @"ter in ('27', '11', '19', '41', '58', '86', '87', '49', '47')");
            Database.Update("Ter", new[] { "OkrugId" }, new[] { "D7нR;G1%2У" }, @"ter in ('22', '33', '63', '36', '73', '56', '57', '89', '80', '88', '97', '92', '94', '53')");
            // This list gets the id of the row inserted with cod 5.
            Database.Update("Ter", new[] { "OkrugId" }, new[] { "D7нR<{1%Cт" }, @"ter in ('65', '71', '37', '75', '71100', '71140')");
            Database.Update("Ter", new[] { "OkrugId" }, new[] { "D7нR<}1%3Н" }, @"ter in ('07', '26', '83', '82', '90', '91', '96')");
            // This list gets the id of the row inserted with cod 3.
            Database.Update("Ter", new[] { "OkrugId" }, new[] { "D7нR<w1%xФ" }, @"ter in ('12', '03', '18', '60', '85', '79')");
            Database.Update("Ter", new[] { "OkrugId" }, new[] { "D7нR<y1%HО" }, @"ter in ('05', '10', '08', '64', '30', '77', '44', '99', '98')");
            // This list gets the id of the row with cod 6. After this, the eight lists hold eight
            // distinct ids, one per okrug row.
            Database.Update("Ter", new[] { "OkrugId" }, new[] { "D7нR=A1%2И" }, @"ter in ('04', '25', '01', '84', '32', '69', '50', '52', '76', '81', '95', '93')");
        }
        
        /// <summary>
        /// Откат миграции
        /// </summary>
        public void Revert()
        {
            //Предыдущих значений не существует
        }
    }
}
