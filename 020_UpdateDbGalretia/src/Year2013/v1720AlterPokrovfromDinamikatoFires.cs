/*
 * Migration 1720 changes DinLS.AloId to a Guid column through ChangeColumn; Apply and Revert
 * differ only in the final flag, false on apply and true on revert.
 */
using System;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2013
{
    [Migration(1720)]
    public class v1720AlterPokrovfromDinamikatoFires : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Поле AloId в DinLS nullable"; }
        }

        public void Apply()
        {
            Database.ChangeColumn("DinLS", "AloId", ColumnType.Guid(), false);
        }

        public void Revert()
        {
            Database.ChangeColumn("DinLS", "AloId", ColumnType.Guid(), true);
        }
    }
}
