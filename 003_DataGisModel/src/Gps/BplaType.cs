namespace Data.Gis.Model.Gps
{
    /// <summary>
    /// Тип БПЛА
    /// </summary>
    public enum BplaType
    {
        /// <summary>
        /// Тип не указан
        /// </summary>
        Unknown,
        /// <summary>
        /// БПЛА Zala (телеметрия НСУ по UDP)
        /// </summary>
        Zala
    }
}
