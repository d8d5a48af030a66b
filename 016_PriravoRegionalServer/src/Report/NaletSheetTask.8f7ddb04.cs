using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Torsalin.Server.Services.Reporting;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Ведомость начислений
    /// </summary>
    internal class NaletSheetTask : MessageDrivenBaseReport
    {
        /// <summary>
        /// Static, so one value is shared by every instance of the task and by every thread running
        /// it, not kept per report.
        /// </summary>
        private static bool paymentGroupIsNotFilled;

        /// <summary>
        /// NoInlining stops the JIT from folding these members into their callers, so each one
        /// keeps its own stack frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NaletSheetTask()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GenerateReport()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void NaletLsItogData(DateTime beginDateRange, DateTime endDateRange, object lsList, List<DataNaletSheetReport> itogList)
        {
        }

        /// <summary>
        /// Вспомогательный класс (DataNaletSheetReport)
        /// </summary>
        public class DataNaletSheetReport
        {
            public string FioLs
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
                [MethodImpl(MethodImplOptions.NoInlining)]
                set;
            } // ФИО лицевого счета
            /// <summary>
            /// Nullable, so a row can hold true, false or no state at all. Template checks for true
            /// alone will treat null like false.
            /// </summary>
            public bool? Act
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
                [MethodImpl(MethodImplOptions.NoInlining)]
                set;
            } // Состояние записи
            public string PrinadName
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
                [MethodImpl(MethodImplOptions.NoInlining)]
                set;
            } // Вид работы
            /// <summary>
            /// Kept as decimal, the same type as Ttime, unlike the text fields of the row.
            /// </summary>
            public decimal PrinadId
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
                [MethodImpl(MethodImplOptions.NoInlining)]
                set;
            } // Код принадлежности
            public string AloName
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
                [MethodImpl(MethodImplOptions.NoInlining)]
                set;
            } // Инвентарный номер
            public string Marka
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
                [MethodImpl(MethodImplOptions.NoInlining)]
                set;
            } // Типоразмер
            /// <summary>
            /// Start time is held as text, so sorting or comparing by this field follows string
            /// order, not time order.
            /// </summary>
            public string Vrem
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
                [MethodImpl(MethodImplOptions.NoInlining)]
                set;
            } // Времяначала
            /// <summary>
            /// Decimal rather than TimeSpan, so the template receives a number and any units or
            /// rounding are decided where it is filled.
            /// </summary>
            public decimal Ttime
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
                [MethodImpl(MethodImplOptions.NoInlining)]
                set;
            } // время

            [MethodImpl(MethodImplOptions.NoInlining)]
            public DataNaletSheetReport()
            {
            }
        } // Вспомогательный класс (DataNaletSheetReport)

        /// <summary>
        /// Вспомогательный класс (ReportInfo)
        /// </summary>
        public class ReportInfo
        {
            public string LeftRunHead
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
                [MethodImpl(MethodImplOptions.NoInlining)]
                set;
            } // левый колонтитул
            public string RightRunHead
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
                [MethodImpl(MethodImplOptions.NoInlining)]
                set;
            } // право колонтитул
            public string FioMaster
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
                [MethodImpl(MethodImplOptions.NoInlining)]
                set;
            } // мастер фио
            public string PostMaster
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
                [MethodImpl(MethodImplOptions.NoInlining)]
                set;
            } // мастер
            /// <summary>
            /// The full folder path is kept as a plain string, so nothing in this class checks that
            /// the folder exists.
            /// </summary>
            public string FolderOfReport
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
                [MethodImpl(MethodImplOptions.NoInlining)]
                set;
            } // Полный путь к папке отчета

            [MethodImpl(MethodImplOptions.NoInlining)]
            public ReportInfo()
            {
            }
        } // Вспомогательный класс (ReportInfo)
    }
}
