/*
 * Adds four columns to dbo.FireHazard: a non-null IsImported flag defaulting to 0, and three URL
 * columns of up to 1000 characters with no default. Each column is checked and added or removed on
 * its own, so Apply and Revert both cope with a partial earlier run. The table is created by
 * migration 3040. If that migration has not run, the table is absent and this one does nothing in
 * either direction.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2016
{
    [Migration(3050)]
    public class V3050AddColumnsToFireHazard : IMigration
    {
        #region IMigration Members

        private const string IsImported = "IsImported";
        private const string SmallImageUrl = "SmallImageUrl";
        private const string ImageUrl = "ImageUrl";
        private const string VideoUrl = "VideoUrl";

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return
                    "Добавление столбцов таблицы FireHazard - Импортирован ли элемент, УРЛы";
            }
        }


        private readonly SchemaQualifiedObjectName fireHazard =
            new SchemaQualifiedObjectName { Schema = "dbo", Name = "FireHazard" };

        public void Apply()
        {
            if (Database.TableExists(fireHazard))
            {
                if (!Database.ColumnExists(fireHazard, IsImported))
                    Database.AddColumn(fireHazard, new Column(IsImported, ColumnType.Boolean(), ColumnProperty.NotNull, "0"));
                if (!Database.ColumnExists(fireHazard, SmallImageUrl))
                    Database.AddColumn(fireHazard, new Column(SmallImageUrl, ColumnType.NVarchar(1000), ColumnProperty.None, null));
                if (!Database.ColumnExists(fireHazard, ImageUrl))
                    Database.AddColumn(fireHazard, new Column(ImageUrl, ColumnType.NVarchar(1000), ColumnProperty.None, null));
                if (!Database.ColumnExists(fireHazard, VideoUrl))
                    Database.AddColumn(fireHazard, new Column(VideoUrl, ColumnType.NVarchar(1000), ColumnProperty.None, null));

            }
        }

        public void Revert()
        {
            if (Database.TableExists(fireHazard))
            {
                if (Database.ColumnExists(fireHazard, IsImported))
                    Database.RemoveColumn(fireHazard, IsImported);
                if (Database.ColumnExists(fireHazard, SmallImageUrl))
                    Database.RemoveColumn(fireHazard, SmallImageUrl);
                if (Database.ColumnExists(fireHazard, ImageUrl))
                    Database.RemoveColumn(fireHazard, ImageUrl);
                if (Database.ColumnExists(fireHazard, VideoUrl))
                    Database.RemoveColumn(fireHazard, VideoUrl);
            }
        }

        #endregion
    }
}
