namespace Priravo.Calculation.Model
{
    /// <summary>
    /// Класс природной пожарной опасности лесного участка (КПО), от I (высокая) до V (низкая)
    /// </summary>
    public enum FireClass
    {
        I = 1,
        II = 2,
        III = 3,
        IV = 4,
        V = 5
    }

    /// <summary>
    /// Состояние точки расчетной сетки при моделировании распространения пожара
    /// </summary>
    public enum PointState
    {
        NotBurning,
        Burning,
        Burnt
    }
}
