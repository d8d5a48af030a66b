/*
 * Prepares the database for replicating Dogovor records. Apply registers the VSCostByType message
 * type and marks table Dogovor with the extended property TableType = 'D'. Revert sets that
 * property back to 'L'. Both statements check the current state first, so running Apply twice
 * still leaves one message-type row and one property.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2019
{


    /// @version  2.9.4.0_Yasen.19_64
    /// Доработки БД для тиражирования договоров налетов ВС
    [Migration(3630)]
    public class Change4ReplicationDogovor : IMigration
    {
        #region Implementation of IMigration
        /// <summary>
        /// Provider through which every SQL batch here runs; it must be assigned before Apply or
        /// Revert is called.
        /// </summary>
        public ITransformationProvider Database { get; set; }

        public string Name { get { return "Доработки БД для тиражирования договоров налетов ВС"; } }

        public void Apply()
        {
            // Inserts only when no _MessageType row already has cTable 'VSCostByType', so a rerun
            // adds no duplicate row.
            Database.ExecuteNonQuery(@"
if NOT EXISTS (Select * From [dbo].[_MessageType] where ctable = 'VSCostByType')
	INSERT INTO dbo._MessageType (cName,cTable,lShowInQueue,lUseTempTable) VALUES ( 'Стоимость 1 часа по видам работ','VSCostByType',0,0)");

            // Adds TableType when Dogovor has none, updates it when it holds any other value, and
            // does nothing when it is already 'D'. The NULL branch is needed because
            // sp_updateextendedproperty alone fails where the property is missing.
            Database.ExecuteNonQuery(@"
DECLARE @tableType sql_variant

SELECT @tableType = ep.Value FROM sys.extended_properties ep
						LEFT JOIN sys.objects o ON o.object_id = ep.major_id
						WHERE o.name = 'Dogovor' and ep.Name = 'TableType'
						
if (@tableType IS NULL)
	exec sp_addextendedproperty  
		 @name = N'TableType' 
		,@value = N'D' 
		,@level0type = N'Schema', @level0name = 'dbo' 
		,@level1type = N'Table',  @level1name = 'Dogovor'

else
	if (@tableType <> 'D')
		exec sp_updateextendedproperty
			 @name = N'TableType' 
			,@value = N'D' 
			,@level0type = N'Schema', @level0name = 'dbo' 
			,@level1type = N'Table',  @level1name = 'Dogovor'
");
        }

        public void Revert()
        {
            // Mirrors Apply with the value 'L'; the _MessageType row that Apply added is left in
            // place.
            Database.ExecuteNonQuery(@"
DECLARE @tableType sql_variant

SELECT @tableType = ep.Value FROM sys.extended_properties ep
						LEFT JOIN sys.objects o ON o.object_id = ep.major_id
						WHERE o.name = 'Dogovor' and ep.Name = 'TableType'
						
if (@tableType IS NULL)
	exec sp_addextendedproperty  
		 @name = N'TableType' 
		,@value = N'L' 
		,@level0type = N'Schema', @level0name = 'dbo' 
		,@level1type = N'Table',  @level1name = 'Dogovor'

else
	if (@tableType <> 'L')
		exec sp_updateextendedproperty
			 @name = N'TableType' 
			,@value = N'L' 
			,@level0type = N'Schema', @level0name = 'dbo' 
			,@level1type = N'Table',  @level1name = 'Dogovor'
");
        }
        #endregion
    }
}
