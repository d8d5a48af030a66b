/*
 * Migration 90 creates a staging table Meteostation2, runs the SQL held in listMeteostation,
 * copies staged stations with new codes into MeteoStation, then drops the staging table. Revert
 * builds the same staging table, runs the same SQL, and deletes the matching stations by id.
 * Database must be set before either method is called.
 */
using System.Data;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(090)]
    public partial class v90AddRowsToMeteostation : IMigration
    {
        #region IMigration Members

        /// <summary>
        /// SQL run by both Apply and Revert right after the staging table is created, so both read
        /// the same staged rows.
        /// </summary>
        private string listMeteostation;

        public ITransformationProvider Database { get; set; }
        public string Name { get { return "Добавление списка метеостанций."; } }
        public void Apply()
        {
            Database.AddTable("Meteostation2",
                         new Column("id", DbType.String, ColumnProperty.PrimaryKey),
                         new Column("alo_bzo", DbType.String),
                         new Column("nCod", DbType.Int32),
                         new Column("cName", DbType.String),
                         new Column("dEdit", DbType.DateTime),
                         new Column("lAct", DbType.Boolean),
                         new Column("id_ter", DbType.String),
                         new Column("fShirota", DbType.String),
                         new Column("fDolgota", DbType.String)
                         );
            Database.ExecuteNonQuery(listMeteostation);

            // Only stations whose nCod is not yet in MeteoStation are inserted. alo_bzo is kept
            // only when ALO has a row with that value; a staged alo_bzo with no ALO match is
            // inserted as NULL.
            Database.ExecuteNonQuery(@"
insert into MeteoStation
([id], [alo_bzo], [nCod], [cName], [dEdit], [lAct], [id_ter], [fShirota], [fDolgota])
select [id], 
case 
when (select COUNT(alo_bzo) from ALO where alo.alo_bzo = meteostation2.alo_bzo) >0  then [alo_bzo]
else NULL
end,
[nCod], [cName], [dEdit], [lAct], [id_ter], [fShirota], [fDolgota]
from MeteoStation2
where nCod not in (select nCod from MeteoStation)
");

            // Revert creates a table with this same name, so the staging table is not left in
            // place.
            Database.RemoveTable("Meteostation2");
        }

        public void Revert()
        {
            Database.AddTable("Meteostation2",
                         new Column("id", DbType.String, ColumnProperty.PrimaryKey),
                         new Column("alo_bzo", DbType.String),
                         new Column("nCod", DbType.Int32),
                         new Column("cName", DbType.String),
                         new Column("dEdit", DbType.DateTime),
                         new Column("lAct", DbType.Boolean),
                         new Column("id_ter", DbType.String),
                         new Column("fShirota", DbType.String),
                         new Column("fDolgota", DbType.String)
                         );
            Database.ExecuteNonQuery(listMeteostation);

            // Matches on id rather than nCod.
            Database.ExecuteNonQuery(@"delete from Meteostation where id in (select id from MeteoStation2)");

            Database.RemoveTable("Meteostation2");
        }
        #endregion
    }
}
