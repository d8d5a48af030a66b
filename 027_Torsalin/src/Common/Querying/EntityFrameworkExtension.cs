/*
 * Deletes rows directly in the database through ExecuteStoreCommand, bypassing entity tracking. It
 * either removes all rows of an entity's table or turns a LINQ query into a DELETE. For a query,
 * it takes the SQL that Entity Framework generates, cuts out the table alias and the WHERE text,
 * and resends the query's parameters.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.ServiceModel;
using System.Data.Common;
using System.Data.SqlClient;

namespace Torsalin.Common.Querying
{
    public static class EntityFrameworkExtension
    {
        public static void DeleteAll<TEntity>(this System.Data.Objects.ObjectContext context) where TEntity : class
        {
            var entityName = context.GetTableName<TEntity>();
            var deleteCommand = string.Format("DELETE {0}", entityName);
            context.ExecuteStoreCommand(deleteCommand);
        }

        public static void DeleteAll<TEntity>(this System.Data.Objects.ObjectContext context, IQueryable<TEntity> clause) where TEntity : class
        {
            var entityName = context.GetTableName<TEntity>();
            // The parameters and the SQL come from the same ObjectQuery, so the parameter names
            // used in the WHERE text match the SqlParameters built here.
            var pars = clause.GetObjectQuery().Parameters.Select(p => new SqlParameter(p.Name, p.Value)).ToArray();
            var sql = clause.GetObjectQuery().ToTraceString();
            var alias = GetAlias(sql);
            // With alias A and table T this yields "DELETE A FROM T AS A WHERE <clause>;", reusing
            // the query's alias so its WHERE text still resolves.
            var deleteCommand = string.Format("DELETE {2} FROM {0} AS {2} WHERE {1}", entityName, GetClause(sql), alias) + ";";
            context.ExecuteStoreCommand(deleteCommand, pars);
        }
        
        public static void DeleteAll<TEntity>(this IQueryable<TEntity> clause, System.Data.Objects.ObjectContext context) where TEntity : class
        {
            DeleteAll(context, clause);
        }

        private static string GetTableName<TEntity>(this object context) where TEntity : class
        {
            var metaData = (context as System.Data.Objects.ObjectContext).MetadataWorkspace;
            var entityType = typeof(TEntity).Name;
            // Finds the entity set whose name equals the CLR type name. Single throws unless
            // exactly one container exists, and First throws if no set matches.
            var es = metaData.GetItemCollection(System.Data.Metadata.Edm.DataSpace.CSpace)
                            .GetItems<System.Data.Metadata.Edm.EntityContainer>()
                            .Single().BaseEntitySets.Where((item) => item.Name == entityType).First();
            return es.Name;
        }
        
        private static string GetClause(string sql)
        {
            var lastDot = sql.ToLower().IndexOf("where");
            // Adding 6 skips "where" and the space after it, so the result is all text after the
            // first "where", found case-insensitively.
            var where = sql.Substring(lastDot + 6);
            return where;
        }

        private static string GetAlias(string sql)
        {
            var whereAt = sql.ToLower().IndexOf("where");
            var asAt = sql.ToLower().LastIndexOf(" as ", whereAt);
            return sql.Substring(asAt + 4, whereAt - asAt - 4).Trim();
        }

        /// <summary>
        /// A query over an entity set of the context is an ObjectQuery.
        /// </summary>
        private static System.Data.Objects.ObjectQuery<TEntity> GetObjectQuery<TEntity>(this IQueryable<TEntity> clause) where TEntity : class
        {
            return (System.Data.Objects.ObjectQuery<TEntity>)clause;
        }
    }
}
