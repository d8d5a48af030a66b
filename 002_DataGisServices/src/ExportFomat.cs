namespace Data.Gis.Services
{
    /// <summary>
    /// Формат экспорта точек
    /// </summary>
    public enum ExportFomat
    {
        Csv,
        Excel,
        Kml
    }
}
