using System;
using System.Linq;
using System.Reflection;
using Ef6 = System.Data.Entity.Core;
using Xunit;

namespace Data.Galretia.Model.Tests
{
    /// <summary>
    /// Mono's System.Data.Entity cannot load any metadata (it ships without the EDM schemas), so the
    /// metadata each model ships is loaded here by Entity Framework 6, which reads the same CSDL, SSDL
    /// and MSL, maps them onto the model's own entity classes and builds the SQL of every set.
    /// </summary>
    public class ModelMetadataTests
    {
        private static Ef6.Objects.ObjectContext Open(Assembly model, string scheme, string container)
        {
            string connection = string.Format(
                "metadata=res://*/{0}.csdl|res://*/{0}.ssdl|res://*/{0}.msl;provider=System.Data.SqlClient;" +
                "provider connection string=\"Data Source=127.0.0.1;Initial Catalog=Yasen;Integrated Security=True\"", scheme);
            var context = new Ef6.Objects.ObjectContext(new Ef6.EntityClient.EntityConnection(connection)) { DefaultContainerName = container };
            context.MetadataWorkspace.LoadFromAssembly(model);
            return context;
        }

        [Theory]
        [InlineData(typeof(Data.Galretia.Model.Old.YasenOldEntities), "YasenModelOld", 170)]
        [InlineData(typeof(Data.GalnoLin.Model.Old.GalnoLinEntities), "GalnoLinModel", 169)]
        [InlineData(typeof(Data.Linking.Model.Old.LinkingEntities), "LinkingModel", 42)]
        [InlineData(typeof(Data.Common.Model.Entities), "CommonModel", 13)]
        public void EachModelOpensItsMetadataAndBuildsTheSqlOfEverySet(Type contextType, string scheme, int sets)
        {
            string container = (string)contextType.GetField("ContainerName")?.GetValue(null) ?? contextType.Name;
            using (var context = Open(contextType.Assembly, scheme, container))
            {
                var entitySets = context.MetadataWorkspace.GetEntityContainer(container, Ef6.Metadata.Edm.DataSpace.CSpace).BaseEntitySets
                    .OfType<Ef6.Metadata.Edm.EntitySet>().ToList();
                Assert.Equal(sets, entitySets.Count);
                foreach (var set in entitySets)
                {
                    string sql = context.CreateQuery<object>("[" + set.Name + "]").ToTraceString();
                    Assert.Contains("FROM [", sql);
                }
                // every set maps onto the model's own class of that name
                Assert.Equal(sets, context.MetadataWorkspace.GetItems<Ef6.Metadata.Edm.EntityType>(Ef6.Metadata.Edm.DataSpace.OSpace).Count);
            }
        }

        [Fact]
        public void LinqOverTheYasenModelJoinsByItsForeignKeysAndStoreNames()
        {
            using (var context = Open(typeof(Data.Galretia.Model.Old.UserGroup).Assembly, "YasenModelOld", "YasenOldEntities"))
            {
                var byGroup = context.CreateObjectSet<Data.Galretia.Model.Old.AccessList>().Where(a => a.UserGroup.Name == "Пилоты");
                string sql = ((Ef6.Objects.ObjectQuery<Data.Galretia.Model.Old.AccessList>)byGroup).ToTraceString();
                Assert.Contains("INNER JOIN [dbo].[UserGroup]", sql);
                Assert.Contains("[UserGroupId]", sql);

                // C_* sets read the linking tables named with a leading underscore
                var files = context.CreateObjectSet<Data.Galretia.Model.Old.C_Message>().SelectMany(m => m.C_FileContent);
                sql = ((Ef6.Objects.ObjectQuery<Data.Galretia.Model.Old.C_FileContent>)files).ToTraceString();
                Assert.Contains("[dbo].[_MessageFile]", sql);
                Assert.Contains("[dbo].[_FileContent]", sql);

                // tables the migrations create in another schema are read from there
                var meteo = context.CreateObjectSet<Data.Galretia.Model.Old.Meteo>().Where(m => m.Date.Year == 2024);
                sql = ((Ef6.Objects.ObjectQuery<Data.Galretia.Model.Old.Meteo>)meteo).ToTraceString();
                Assert.Contains("FROM [Meteo].[Meteo]", sql);
            }
        }

        [Fact]
        public void LinkingModelNamesTheLinkingTablesOfTheYasenDatabase()
        {
            using (var context = Open(typeof(Data.Linking.Model.Old.LinkingEntities).Assembly, "LinkingModel", "LinkingEntities"))
            {
                var channels = context.CreateObjectSet<Data.Linking.Model.Old.AbonentChannel>().Where(c => c.C_Abonent.id == "A1");
                string sql = ((Ef6.Objects.ObjectQuery<Data.Linking.Model.Old.AbonentChannel>)channels).ToTraceString();
                Assert.Contains("FROM [dbo].[_AbonentChannel]", sql);
            }
        }
    }
}
