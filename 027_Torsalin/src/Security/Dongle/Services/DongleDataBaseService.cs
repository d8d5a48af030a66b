using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Data.Dongle.Model;
using Torsalin.Security.Dongle.Interfaces;

namespace Torsalin.Security.Dongle.Services
{
    /// <summary>
    /// БД ключей: таблица dbo.DongleData (DongleDataId nvarchar(128), Data varbinary(max)) через ISqlHelper.
    /// </summary>
    public class DongleDataBaseService : IDongleDataBaseService
    {
        private readonly ISqlHelper sqlHelper;

        public DongleDataBaseService() : this(new SqlHelper()) { }

        public DongleDataBaseService(ISqlHelper sqlHelper)
        {
            this.sqlHelper = sqlHelper;
        }

        public DongleData Get(string DongleId)
        {
            var command = new SqlCommand("SELECT DongleDataId, Data FROM dbo.DongleData WHERE DongleDataId = @id");
            command.Parameters.Add("@id", SqlDbType.NVarChar, 128).Value = DongleId;
            var list = read(command);
            return list.Count > 0 ? list[0] : null;
        }

        public IList<DongleData> GetList()
        {
            return read(new SqlCommand("SELECT DongleDataId, Data FROM dbo.DongleData"));
        }

        public void Save(DongleData data)
        {
            var command = new SqlCommand(
                "UPDATE dbo.DongleData SET Data = @data WHERE DongleDataId = @id; " +
                "IF @@ROWCOUNT = 0 INSERT INTO dbo.DongleData (DongleDataId, Data) VALUES (@id, @data)");
            command.Parameters.Add("@id", SqlDbType.NVarChar, 128).Value = data.DongleDataId;
            command.Parameters.Add("@data", SqlDbType.VarBinary, -1).Value = (object)data.Data ?? System.DBNull.Value;
            sqlHelper.ExecuteNonQuery(command);
        }

        public void Remove(string Id)
        {
            var command = new SqlCommand("DELETE FROM dbo.DongleData WHERE DongleDataId = @id");
            command.Parameters.Add("@id", SqlDbType.NVarChar, 128).Value = Id;
            sqlHelper.ExecuteNonQuery(command);
        }

        private List<DongleData> read(SqlCommand command)
        {
            var result = new List<DongleData>();
            using (var reader = sqlHelper.ExecuteReader(command))
            {
                while (reader.Read())
                    result.Add(new DongleData
                    {
                        DongleDataId = reader.GetString(0),
                        Data = reader.IsDBNull(1) ? null : (byte[])reader[1]
                    });
            }
            return result;
        }
    }
}
