/*
 * Adds two composite indexes, one on ALO over alo_bzo and Year and one on Leshoz over cod_leshoz,
 * cod_lesvo and Year. Where the old index IX_Leshoz_LeshozId exists, it also rebuilds the foreign
 * keys that reference Leshoz.LeshozId around the removal of that index. The keys are dropped
 * first, then the index is removed, then the keys are added again.
 */
namespace UpdateDb.Galretia.Year2012
{
    using ELNOVIK.Migrator.Framework;
    using UpdateDb.Galretia;

    [Migration(1245L)]
    public class v1245AddIndexesToAloAndLeshoz : IMigration
    {
        public ELNOVIK.Migrator.Framework.ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление ключей в справочник ALO и Leshoz"; }
        }

        public void Apply()
        {
            Database.AddIndex("IX_ALO_alo_bzo_Year", true, "ALO", "alo_bzo", "Year");

            // The drop-and-rebuild block runs only while the old index is present; once it is
            // gone, only the two AddIndex calls act.
            if (Database.IndexExists("IX_Leshoz_LeshozId", "Leshoz"))
            {
                // SQL Server refuses to drop an index that a foreign key depends on, so the keys
                // listed here that reference Leshoz.LeshozId are dropped before RemoveIndex below.
                Database.RemoveConstraint("Yasen.Leaseholder", "FK_Leaseholder_LeshozId_Leshoz_LeshozId");
                Database.RemoveConstraint("Fires", "FK_Fires_LeshozId_Leshoz_LeshozId");
                Database.RemoveConstraint("Fires", "FK_Fires_LesvoId_Leshoz_LeshozId");
                Database.RemoveConstraint("Les_21_OIP", "FK_Les_21_OIP_LeshozId_Leshoz_LeshozId");
                Database.RemoveConstraint("Les_22_OIP", "FK_Les_22_OIP_LeshozId_Leshoz_LeshozId");
                Database.RemoveConstraint("Les_Meteo_Equip", "FK_Les_Meteo_Equip_LeshozId_Leshoz_LeshozId");
                Database.RemoveConstraint("Les_Oper_LV", "FK_Les_Oper_LV_LeshozId_Leshoz_LeshozId");
                Database.RemoveConstraint("Yasen.LeshozPart", "FK_LeshozPart_LeshozId_Leshoz_LeshozId");

                //пересоздать foreigkey на поле LesvoId не входящие в кластерный индекс
                if (Database.ConstraintExists("Yasen.Leaseholder", "FK_Leaseholder_LeshozId_Leshoz_LeshozId"))
                    Database.RemoveConstraint("Yasen.Leaseholder", "FK_Leaseholder_LeshozId_Leshoz_LeshozId");
                // Two other spellings of the Leaseholder key name are checked as well, so
                // whichever variant the database holds is removed.
                if (Database.ConstraintExists("Yasen.Leaseholder", "FK_Leaseholder_LesvozId_Leshoz_LeshozId"))
                    Database.RemoveConstraint("Yasen.Leaseholder", "FK_Leaseholder_LesvozId_Leshoz_LeshozId");
                if (Database.ConstraintExists("Yasen.Leaseholder", "FK_Leaseholder_LesvoId_Leshoz_LeshozId"))
                    Database.RemoveConstraint("Yasen.Leaseholder", "FK_Leaseholder_LesvoId_Leshoz_LeshozId");

                Database.RemoveIndex("IX_Leshoz_LeshozId", "Leshoz");
                // The script drops the Leaseholder key again if present. It recreates the key on
                // column LesvoId with ON UPDATE CASCADE, validates existing rows with WITH CHECK
                // and enables the key. The name keeps LeshozId although the column is LesvoId.
                Database.ExecuteNonQuery(@"IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_Leaseholder_LeshozId_Leshoz_LeshozId]') AND parent_object_id = OBJECT_ID(N'[Yasen].[Leaseholder]'))
ALTER TABLE [Yasen].[Leaseholder] DROP CONSTRAINT [FK_Leaseholder_LeshozId_Leshoz_LeshozId]

ALTER TABLE [Yasen].[Leaseholder]  WITH CHECK ADD  CONSTRAINT [FK_Leaseholder_LeshozId_Leshoz_LeshozId] FOREIGN KEY([LesvoId])
REFERENCES [dbo].[Leshoz] ([LeshozId])
ON UPDATE CASCADE

ALTER TABLE [Yasen].[Leaseholder] CHECK CONSTRAINT [FK_Leaseholder_LeshozId_Leshoz_LeshozId]");


                // The two Fires keys are added again without cascade options, unlike the keys
                // below, which pass NoAction and Cascade.
                Database.AddForeignKey("FK_Fires_LeshozId_Leshoz_LeshozId", "Fires", "LeshozId", "Leshoz", "LeshozId");
                Database.AddForeignKey("FK_Fires_LesvoId_Leshoz_LeshozId", "Fires", "LesvoId", "Leshoz", "LeshozId");
                Database.AddForeignKey("FK_Les_21_OIP_LeshozId_Leshoz_LeshozId", "Les_21_OIP", "LeshozId", "Leshoz", "LeshozId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
                Database.AddForeignKey("FK_Les_22_OIP_LeshozId_Leshoz_LeshozId", "Les_22_OIP", "LeshozId", "Leshoz", "LeshozId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
                Database.AddForeignKey("FK_Les_Meteo_Equip_LeshozId_Leshoz_LeshozId", "Les_Meteo_Equip", "LeshozId", "Leshoz", "LeshozId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
                Database.AddForeignKey("FK_Les_Oper_LV_LeshozId_Leshoz_LeshozId", "Les_Oper_LV", "LeshozId", "Leshoz", "LeshozId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
                // As with Leaseholder, the LeshozPart key is recreated on LesvoId rather than
                // LeshozId.
                Database.AddForeignKey("FK_LeshozPart_LeshozId_Leshoz_LeshozId", "Yasen.LeshozPart", "LesvoId", "Leshoz", "LeshozId", ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);   
            }
            
            // This index is added whichever branch ran above.
            Database.AddIndex("IX_Leshoz_cod_leshoz_cod_lesvo_Year", true, "Leshoz", "cod_leshoz", "cod_lesvo", "Year");
        }

        public void Revert()
        {
            // Only the two added indexes are dropped; IX_Leshoz_LeshozId and the rebuilt keys stay
            // as Apply left them.
            Database.RemoveIndex("IX_ALO_alo_bzo_Year", "ALO");
            Database.RemoveIndex("IX_Leshoz_cod_leshoz_cod_lesvo_Year", "Leshoz");
        }
    }
}
