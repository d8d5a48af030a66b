/*
 * Migration 1780 rebuilds FK_FireForecast_Fires so that deleting a row in dbo.Fires also deletes
 * its Yasen.FireForecast rows.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2013
{
    [Migration(1780)]
    public class v1780AddCascadeDeleteToFireForecast : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление каскадного удаления прогнозов пожаров при удалении пожаров"; }
        }

        private readonly SchemaQualifiedObjectName fireForecast = new SchemaQualifiedObjectName { Schema = "Yasen", Name = "FireForecast" };
        private readonly SchemaQualifiedObjectName fires = new SchemaQualifiedObjectName {Schema = "dbo", Name = "Fires"};

        public void Apply()
        {
            // Forecasts without a FiresId are deleted before the constraint is dropped and
            // recreated.
            Database.Delete(fireForecast, "FiresId is null");
            Database.RemoveConstraint(fireForecast, "FK_FireForecast_Fires");
            // The key runs from FireForecast.FiresId to Fires.id. Cascade is passed first and
            // NoAction second, matching the cascading delete named in Name.
            Database.AddForeignKey(
                "FK_FireForecast_Fires",
                fireForecast,
                "FiresId",
                fires,
                "id",
                ForeignKeyConstraint.Cascade,
                ForeignKeyConstraint.NoAction);
        }

        public void Revert()
        {
        }
    }
}
