namespace Data.Gis.Model.Style
{
    /// <summary>
    /// Общие свойства стиля: видимость и диапазон масштабов, в котором он применяется
    /// </summary>
    public interface IStyle
    {
        double MinVisible { get; set; }
        double MaxVisible { get; set; }
        bool Enabled { get; set; }
    }
}
