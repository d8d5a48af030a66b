/*
 * Migration 3090 rewrites one stored setting to a fixed XML dictionary: the
 * "FrequencyAviaMonitoring" entry of subsystem "NaletAdjustmentModel" in [Common].[Adjustment].
 * Apply runs a single T-SQL batch inside a transaction. The batch compares the stored value with
 * the target and updates it only when they differ. Revert leaves the data unchanged.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2016
{
    [Migration(3090)]
    public class V3090_UpdateKpoKey : IMigration
    {
        #region IMigration Members

        public void Apply()
        {
            // @newValue maps keys 1 through 5 each to 0. The cursor reads TOP 1 with no ORDER BY,
            // so if several rows match, any one of them decides @state, while the UPDATE then
            // rewrites all of them. If no row matches, @state stays 'нет данных' and nothing is
            // inserted. A NULL stored value makes the != test unknown, so the ELSE branch sets
            // 'все в порядке' and that row is left as it is. The comparison is on the exact text,
            // so a value with the same content but different inner whitespace still counts as old
            // and is rewritten.
            Database.ExecuteNonQuery(@" /*====================================================================
	                                  Скрипт исправления нумерации КПО в:
	                                  Настройки -> Налеты -> Назначеная кратность патрулирования
                                  ====================================================================*/
                                  BEGIN TRANSACTION
                                  BEGIN
	                                  /* переменные и их определение */
	                                  DECLARE @oldValue varchar(1000)
	                                  DECLARE @newValue varchar(1000)
	                                  SET @newValue = '<?xml version=""1.0"" encoding=""utf-16""?>  <dictionary>    <item>      <key>        <decimal>1</decimal>      </key>      <value>        <decimal>0</decimal>      </value>    </item>    <item>      <key>        <decimal>2</decimal>      </key>      <value>        <decimal>0</decimal>      </value>    </item>    <item>      <key>        <decimal>3</decimal>      </key>      <value>        <decimal>0</decimal>      </value>    </item>    <item>      <key>        <decimal>4</decimal>      </key>      <value>        <decimal>0</decimal>      </value>    </item>    <item>      <key>        <decimal>5</decimal>      </key>      <value>        <decimal>0</decimal>      </value>    </item>  </dictionary>'
	
	                                  DECLARE @state VARCHAR(20)
	                                  SET @state = 'нет данных'

	                                  /* получение данных */
	                                  DECLARE @CURSOR CURSOR
	                                  SET @CURSOR  = CURSOR SCROLL
	                                  FOR	SELECT	TOP 1 adj.Value 
				                                  FROM	[Common].[Adjustment] adj
				                                  WHERE	adj.SubSystem = 'NaletAdjustmentModel' AND 
							                                  adj.KeyName = 'FrequencyAviaMonitoring' 
	                                  OPEN @CURSOR

	                                  FETCH NEXT FROM @CURSOR 
		                                  INTO	@oldValue
	                                  WHILE @@FETCH_STATUS = 0
	                                  BEGIN	
		                                  IF ( @oldValue != @newValue ) 
			                                  SET @state = 'старые данные'
		                                  ELSE
			                                  SET @state = 'все в порядке'
		                                  FETCH NEXT FROM @CURSOR 
	                                  END
	                                  CLOSE @CURSOR	
	
	                                  if ( @state = 'старые данные' )
	                                  BEGIN
		                                  UPDATE	[Common].[Adjustment]
			                                  SET		Value = @newValue 
			                                  WHERE	SubSystem = 'NaletAdjustmentModel' AND KeyName = 'FrequencyAviaMonitoring' 
	                                  END
                                  END
                                  COMMIT TRANSACTION
                                ");
        }

        /// <summary>
        /// Rolling back runs nothing, and the earlier value is not kept anywhere, so it cannot be
        /// restored from here.
        /// </summary>
        public void Revert()
        {

        }

        public string Name
        {
            get { return "Исправление нумерации КПО в таблице 'Назначенная кратность патрулирования'."; }
        }

        /// <summary>
        /// Apply reads this provider, so it has to be assigned before Apply runs.
        /// </summary>
        public ITransformationProvider Database
        {
            get;
            set;
        }
        #endregion
    }
}
