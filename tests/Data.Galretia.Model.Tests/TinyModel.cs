using System.Data.EntityClient;
using Data.Galretia.Model.Old;

namespace Data.Galretia.Model.Tests
{
    /// <summary>
    /// The model's own context over the metadata the model assembly ships (res://*/YasenModelOld.*),
    /// on a SQL Server connection that is never opened.
    /// </summary>
    internal static class TinyModel
    {
        public const string Metadata = "res://*/YasenModelOld.csdl|res://*/YasenModelOld.ssdl|res://*/YasenModelOld.msl";

        public static YasenOldEntities Open()
        {
            var builder = new EntityConnectionStringBuilder
            {
                Provider = "System.Data.SqlClient",
                ProviderConnectionString = "Data Source=127.0.0.1;Initial Catalog=Yasen;Integrated Security=True",
                Metadata = Metadata
            };
            return new YasenOldEntities(builder.ConnectionString);
        }
    }
}
