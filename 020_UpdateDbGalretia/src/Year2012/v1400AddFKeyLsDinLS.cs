/*
 * Repairs LS.id_dinLS values that point at no DinLS row, then adds the foreign key FK_LS_DinLS.
 * The broken LS ids are collected first and the reader is closed. Each id is then pointed at its
 * DinLS row with the latest dEdit, or set to NULL when it has none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1400)]
    public class v1400AddFKeyLsDinLS : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление связи между таблицами LS и DinLS"; }
        }

        public void Apply()
        {
            List<IdLsDinLs> listLsDnLsId = new List<IdLsDinLs>();

            // Rows whose id_dinLS is NULL are not picked here, because NOT IN gives unknown for
            // them, and the key accepts them as they are.
            using (var reader = Database.ExecuteReader("select id from LS where id_dinLS not in (select id from DinLS)"))
            {
                while(reader.Read())
                    listLsDnLsId.Add(new IdLsDinLs{ IdLs=reader["id"].ToString(), IdDinLs="" });
            }

            foreach (IdLsDinLs lsDins in listLsDnLsId)
            {
                // Single quotes are doubled because the id goes inside quoted SQL literals in both
                // statements below.
                string escapedIdLs = lsDins.IdLs.Replace("'", "''");

                using (var reader = Database.ExecuteReader(string.Format(@"select TOP (1) * from DinLS  where id_ls ='{0}' order by dEdit desc", escapedIdLs)))
                {
                    while (reader.Read())
                        lsDins.IdDinLs = reader["id"].ToString();
                }

                // An empty value means no DinLS row exists for this LS. NULL is written instead so
                // the new key accepts the row.
                if (string.IsNullOrEmpty(lsDins.IdDinLs))
                    lsDins.IdDinLs = null;

                Database.Update(@"LS", new[] { @"id_dinLS" }, new[] { lsDins.IdDinLs }, string.Format("id='{0}'", escapedIdLs));


            }

            Database.AddForeignKey("FK_LS_DinLS","dbo.LS","id_dinLS","dbo.DinLS","id");
        }

        public void Revert()
        {
            Database.RemoveConstraint("dbo.LS", "FK_LS_DinLS");
        }

        /// <summary>
        /// Pairs one LS id with the DinLS id chosen for it. IdDinLs starts empty and is filled per
        /// row.
        /// </summary>
        internal class IdLsDinLs
        {
            public string IdLs { get; set; }
            public string IdDinLs { get; set; }
        }
    }
}
