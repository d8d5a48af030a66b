namespace Data.Gis.Model.Style
{
    /// <summary>
    /// Положение подписи относительно объекта
    /// </summary>
    public enum LabelAlignment
    {
        Внизу,
        ПоЦентру,
        Слева,
        СлеваВнизу,
        СлеваВверху,
        Справа,
        СправаВнизу,
        СправаВверху,
        Вверху
    }

    /// <summary>
    /// Форма рамки подписи
    /// </summary>
    public enum LabelRectangleType
    {
        Прямоугольник,
        Эллипс
    }

    /// <summary>
    /// Тип линии; значения совпадают с System.Drawing.Drawing2D.DashStyle
    /// </summary>
    public enum LineDashStyle
    {
        Solid = 0,
        Dash = 1,
        Dot = 2,
        DashDot = 3,
        DashDotDot = 4
    }

    /// <summary>
    /// Тип символа точки
    /// </summary>
    public enum PointType
    {
        Vector,
        Bitmap,
        Image
    }

    /// <summary>
    /// Вид векторной точки
    /// </summary>
    public enum VectorType
    {
        Окружность,
        Прямоугольник
    }
}
