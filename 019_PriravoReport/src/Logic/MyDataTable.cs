/*
 * Subclasses DataTable with shorthand cell reads by row index plus column name or index, and a row
 * count; the protected constructor keeps binary deserialization working through the base.
 */
using System;
using System.Data;

namespace Priravo.Report.Logic
{
    [Serializable]
    public class MyDataTable : DataTable
    {
        public MyDataTable()
            : base()
        { }

        protected MyDataTable(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// Out-of-range rows or unknown column names throw from the DataTable indexers instead of
        /// returning null.
        /// </summary>
        public object GC(int RowNum,string ColName)
        {
            return Rows[RowNum][ColName];
        }

        public object GC(int RowNum, int ColNum)
        {
            return Rows[RowNum][ColNum];
        }

        /// <summary>
        /// Число строк таблицы.
        /// </summary>
        public int Count()
        {
            return Rows.Count;
        }

    }
}
