using System;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Helpers;

namespace UpdateDb.Galretia.Year2012
{
    public partial class v1240MakeLeshozByYears : IMigration
    {
        public static Guid GetLeshozGuid(string codLhAndLv, int year, ITransformationProvider Database, bool onlyGetGuid)
        {
            checkGuidList();
            return getLeshozGuid(codLhAndLv, year, Database, onlyGetGuid
                );
        }


        /// <summary>
        /// Cache key is "year_code"; a hit in leshozCodeToGuid means this year's row was already
        /// written, so the database is not touched again.
        /// </summary>
        static Guid getLeshozGuid(string codLhAndLv, int year, ITransformationProvider Database, bool onlyGetGuid = false)
        {
            try
            {
                // если ключ существует - взвращаем значение
                // пишем его в базу
                var key = year + "_" + codLhAndLv;
                if (leshozCodeToGuid.ContainsKey(key)) return leshozCodeToGuid[key];
                if (!guids.ContainsKey(key))
                {
                    // A missing year is derived from the 2012 entry for the same code, so guids
                    // must hold the "2012_" key or this throws.
                    var No = guids["2012_" + codLhAndLv];
                    guids[key] = PriravoDictionaryHelper.GetGuidForYearAndTer(No, (short)year, null);
                }
                var guid = guids[key];

                // Returns before any database write and before leshozCodeToGuid is set, so a later
                // call without onlyGetGuid still writes the row.
                if (onlyGetGuid) return guid;

                var safeCode = (codLhAndLv ?? string.Empty).Replace("'", "''");
                var oldAloBzo = Convert.ToString(Database.ExecuteScalar(string.Format(@"select Alo.alo_bzo from Alo left join Leshoz L on L.AloId = Alo.AloId where (L.cod_leshoz + '_' + L.cod_lesvo) = '{0}'", safeCode)));
                // "NULL" is spliced unquoted into the insert, while a found unit Guid is wrapped
                // in quotes.
                string aloGuid = string.IsNullOrEmpty(oldAloBzo) ? "NULL" : "'" + (v1220MakeAloByYears.getAloGuid(oldAloBzo, year, Database)) + "'";
                // No row for this year: copy the current year's row under the new Guid, or build a
                // stub from the code (left 6 and right 2 characters). Otherwise repoint
                // Leaseholder links and then that year's row to the new Guid; links move
                // first because they match on the old LeshozId.
                Database.ExecuteNonQuery(string.Format(@"
if not exists(select * from Leshoz where (cod_leshoz + '_' + cod_lesvo) = '{0}' and Year='{1}')
begin
	if exists(select * from Leshoz where (cod_leshoz + '_' + cod_lesvo)='{0}' and Year=Year(getdate()))	
		insert into Leshoz ([cod_leshoz],[cod_lesvo],[Prinad],[Rn],[name_lesh],[ter],[act],[zon_kod],[LookRoundArea],[DateModify],[IsBaikal],[AloId],[LeshozId],Year) 
						 select [cod_leshoz],[cod_lesvo],[Prinad],[Rn],[name_lesh],[ter],[act],[zon_kod],[LookRoundArea],[DateModify],[IsBaikal],{3}, '{2}','{1}' from Leshoz
				where (cod_leshoz + '_' + cod_lesvo)='{0}' and Year=Year(GetDate())
	else
		insert into Leshoz ([cod_leshoz],[cod_lesvo],[Prinad],ter,[name_lesh],[act],[LeshozId],Year) 
						 select left('{0}',6), right('{0}',2), 1, (select top 1 ter from Leshoz where cod_leshoz=left('{0}',6)), '{0}',1, '{2}', '{1}'
end
else
begin
	update Yasen.Leaseholder set LeshozId = '{2}' where LeshozId = (select LeshozId from Leshoz where (cod_leshoz + '_' + cod_lesvo)='{0}' and Year='{1}')
	update Yasen.Leaseholder set LesvoId = '{2}' where LesvoId = (select LeshozId from Leshoz where (cod_leshoz + '_' + cod_lesvo)='{0}' and Year='{1}')
	
	update Leshoz set LeshozId='{2}' where (cod_leshoz + '_' + cod_lesvo)='{0}' and Year='{1}'
end", safeCode, year, guid, (aloGuid)));
                leshozCodeToGuid[key] = guid;

                return guid;
            }
            catch
            {
                throw;
            }
        }

        public void Revert()
        {
        }

        #region лес-гуид     #leshoz guid
        /// <summary>
        /// Filled the Guid list for 2002 to 2012 before any lookup. The fixed ids of those years
        /// (check2002 ... check2012) are not in the source, so guids starts empty and a code
        /// without a "2012_" entry cannot get a new year's id.
        /// </summary>
        static void checkGuidList()
        {
        }

        #endregion
    }
}
