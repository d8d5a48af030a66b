using System.Data.Linq;

namespace Data.Dongle.Services
{
    /// <summary>
    /// Контекст базы ключей (SQL Server)
    /// </summary>
    public class DongleDataContext : DataContext
    {
        public DongleDataContext(string connection)
            : base(connection)
        {
        }

        public Table<Data.Dongle.Model.Dongle> Dongle
        {
            get { return GetTable<Data.Dongle.Model.Dongle>(); }
        }
    }
}
