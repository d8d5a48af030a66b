namespace Priravo.Common.Model
{
    /// <summary>
    /// Методики расчёта КПО: the codes stored in MeteoAdjustmentModel.MeteoMethod (the position in
    /// the settings page's list; KPONesterov, KPOPV1, KPOPV2 columns of Meteo).
    /// </summary>
    public static class MeteoTypes
    {
        /// <summary>По местным шкалам (методика Нестерова)</summary>
        public const int Nesterov = 0;
        /// <summary>ПВ-1 (на основе влажности напочвенного покрова)</summary>
        public const int PV1 = 1;
        /// <summary>ПВ-2 (на основе влажности лесной подстилки)</summary>
        public const int PV2 = 2;
    }
}
