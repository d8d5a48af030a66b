/*
 * Migration 2120 fills in nYear on dbo.Fires rows where it is 0, using the year of the latest
 * tdateTime among that fire's Dinamika rows. Triggers on Meteo.Meteo and dbo.Fires are disabled
 * before the update and re-enabled after it. Each statement is sent separately through
 * ExecuteNonQuery.
 */
using System;
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2014
{
    [Migration(2120)]
    public class v2120UpdateFireWherenYearIsZero : IMigration
    {
        #region IMigration Members
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Обновление пожаров с 0-м годом"; }
        }

        public void Apply()
        {
            // The Meteo trigger is disabled with no existence check. The two Fires triggers below
            // are only touched when sysobjects lists them as triggers.
            Database.ExecuteNonQuery(@"DISABLE TRIGGER [Meteo].[Meteo_AutoFireKPO] ON [Meteo].[Meteo]");
            
            Database.ExecuteNonQuery(@"IF EXISTS(select * from dbo.sysobjects 
                                                where id = object_id('Insert_FiresId') and OBJECTPROPERTY(object_id('Insert_FiresId'), 'IsTrigger') = 1)
                                                DISABLE TRIGGER [Fires].[Insert_FiresId] ON [dbo].[Fires]");

            Database.ExecuteNonQuery(@"IF EXISTS(select * from dbo.sysobjects 
                                                where id = object_id('ISS_DETrigger_Fires') and OBJECTPROPERTY(object_id('ISS_DETrigger_Fires'), 'IsTrigger') = 1)
                                                DISABLE TRIGGER [Fires].[ISS_DETrigger_Fires] ON [dbo].[Fires]");

            // String.Format has no arguments here, so the SQL text is passed on unchanged. The
            // cursor visits each id with nYear = 0 and sets nYear to year(max(tdateTime)) over
            // that fire's Dinamika rows. For example, if a fire's latest Dinamika row is dated in
            // 2013, its nYear becomes 2013. A fire with no Dinamika rows gets no row from the
            // subquery, so the value assigned is NULL.
            Database.ExecuteNonQuery(String.Format(@"
			
BEGIN
			DECLARE @id_fires char(10)
	
	        DECLARE FireCursor CURSOR FOR SELECT id FROM dbo.Fires where nYear = 0
	
	        OPEN FireCursor
	        FETCH NEXT FROM FireCursor INTO @id_fires
	
	        WHILE @@FETCH_STATUS = 0
	        BEGIN update dbo.Fires set nYear = (select year(max(tdateTime)) from Dinamika D where D.id_fires = @id_fires group by id_fires) where nYear = 0 and id = @id_fires


			FETCH NEXT FROM FireCursor INTO @id_fires
	        end
	
	        CLOSE FireCursor
	        DEALLOCATE FireCursor
END
"));

            // The triggers are re-enabled in the same order, and under the same existence checks,
            // as they were disabled above.
            Database.ExecuteNonQuery(@"ENABLE TRIGGER [Meteo].[Meteo_AutoFireKPO] ON [Meteo].[Meteo]");

            Database.ExecuteNonQuery(@"IF EXISTS(select * from dbo.sysobjects 
                                                where id = object_id('Insert_FiresId') and OBJECTPROPERTY(object_id('Insert_FiresId'), 'IsTrigger') = 1)
                                                ENABLE TRIGGER [Fires].[Insert_FiresId] ON [dbo].[Fires]");

            Database.ExecuteNonQuery(@"IF EXISTS(select * from dbo.sysobjects 
                                                where id = object_id('ISS_DETrigger_Fires') and OBJECTPROPERTY(object_id('ISS_DETrigger_Fires'), 'IsTrigger') = 1)
                                                ENABLE TRIGGER [Fires].[ISS_DETrigger_Fires] ON [dbo].[Fires]");

        }

        public void Revert()
        {
            
        }

        #endregion
    }
}
