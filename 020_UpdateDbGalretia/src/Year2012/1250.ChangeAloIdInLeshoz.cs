/*
 * Re-points each Leshoz row at the ALO record that getAloGuid resolves from the row's current ALO
 * code and its Year. The left join combined with the not-null filter keeps only rows whose AloId
 * matches an ALO row. Revert does nothing.
 */
using System.Collections.Generic;
using ELNOVIK.Migrator.Framework;
using System.Data.SqlClient;

namespace UpdateDb.Galretia.Year2012
{
	/// <summary>
	/// Изменение ссылок на АЛО и туристов
	/// </summary>
	[Migration(1250)]
	public class v1250ChangeAloIdInLeshoz : IMigration
	{
		public ITransformationProvider Database { get; set; }
		public string Name { get { return "Изменение ссылок AloId в Leshoz"; } }
		public void Apply()
		{
			// All rows are buffered before any update runs, so the reader is closed before the
			// updates run.
			var list = new List<dynamic>();
			using (var reader = Database.ExecuteReader(@"
select L.LeshozId, L.Year, A.alo_bzo
from Leshoz L
left join ALO A on A.AloId = L.AloId
where A.alo_bzo is not null
"))
			{
				while (reader.Read())
					list.Add(new { LeshozId = reader["LeshozId"].ToString(), Year = reader["Year"], alo_bzo = reader["alo_bzo"] });
			}

			list.ForEach((x) =>
			{
				Database.ExecuteNonQuery(string.Format("update Leshoz set AloId='{0}' where LeshozId='{1}'",
					v1220MakeAloByYears.getAloGuid(x.alo_bzo, x.Year, Database), x.LeshozId));
			});
		}

		public void Revert()
		{
		}
	}
}
