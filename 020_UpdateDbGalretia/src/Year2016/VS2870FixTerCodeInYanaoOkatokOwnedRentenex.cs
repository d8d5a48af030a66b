/*
 * Rewrites the tercode of settlements in dbo.Okatok in three passes. The first pass covers rows
 * linked through dbo.Rnk to six listed rn_kod values. The second covers rows with no RnkId and
 * TerCode 71100, and the third covers two specific codes. Every matched row becomes 71140, except
 * one code that becomes 87 and one that is left as it is. Revert is empty, so the old codes are
 * not restored.
 */
using System;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Model;

namespace UpdateDb.Galretia.Year2016
{
    [Migration(2870)]
    public class VS2870FixTerCodeInYanaoOkatokOwnedRentenex : IMigration
    {
        #region IMigration Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Исправление кода территории НП принадлежащих ЯНАО приписанных ХМАО";
            }
        }
        private readonly SchemaQualifiedObjectName fffTbl =
            new SchemaQualifiedObjectName { Schema = "dbo", Name = "Okatok" };

        public void Apply()
        {
            if (Database.TableExists(fffTbl))
            {
                var list = Database.ExecuteObjects(typeof(Okatok), @"select * from dbo.Okatok o, dbo.Rnk r 
 where r.RnkId = o.RnkId and r.rn_kod in ('71160000000','71168000000','71158000000','71163000000','71166000000','71153000000')");

                SchemaQualifiedObjectName oktTbl =
                    new SchemaQualifiedObjectName { Name = "Okatok", Schema = "dbo" };

                foreach (Okatok okatok in list)
                {
                    // Update matches on code, so every Okatok row with this code changes, not just
                    // the row returned by the query.
                    Database.Update(oktTbl, new[] { "tercode" },
                                  new[] { "71140" },
                                  String.Format(" code='{0}'", Escape(okatok.Code)));
                }

                list = Database.ExecuteObjects(typeof (Okatok),
                                               @"SELECT * FROM [dbo].[Okatok] WHERE RnkId IS NULL AND TerCode = '71100' ");

                foreach (Okatok okatok in list)
                {
                    // 71173669001 is the only row set to 87, and 71183000001 keeps TerCode 71100;
                    // every other row of this query becomes 71140.
                    if (okatok.Code == "71173669001")
                    {
                        Database.Update(oktTbl, new[] { "tercode" },
                                  new[] { "87" },
                                  String.Format(" code='{0}'", Escape(okatok.Code)));
                        continue;
                    }

                    if (okatok.Code == "71183000001")
                    {
                        continue;
                    }

                    Database.Update(oktTbl, new[] { "tercode" },
                                   new[] { "71140" },
                                   String.Format(" code='{0}'", Escape(okatok.Code)));
                }

                list = Database.ExecuteObjects(typeof(Okatok),
                                                @"SELECT * FROM [dbo].[Okatok] WHERE code in ('71116916003','71173000002') ");

                foreach (Okatok okatok in list)
                {
                    Database.Update(oktTbl, new[] { "tercode" },
                                   new[] { "71140" },
                                   String.Format(" code='{0}'", Escape(okatok.Code)));
                }
            }
        }

        public void Revert()
        {
        }

        #endregion

        /// <summary>
        /// Doubles each single quote so the code can sit inside the quoted SQL literal, for example
        /// O'K becomes O''K; null is passed through unchanged.
        /// </summary>
        private static string Escape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
