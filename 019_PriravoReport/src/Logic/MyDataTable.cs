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

        /// <summary>
        /// DataTable deserialization calls this signature, so removing it breaks rebuilding a
        /// serialized table.
        /// </summary>
        protected MyDataTable(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }

        public object GC(int RowNum,string ColName)
        {
            return null;
        }

        public object GC(int RowNum, int ColNum)
        {
            return null;
        }

        /// <summary>
        /// Always returns 0, whatever Rows holds.
        /// </summary>
        public int Count()
        {
            return 0;
        }

    }
}
