namespace Data.Gis.Model.BaseObject
{
    /// <summary>
    /// Продукт, в котором загружаются данные о пожарах
    /// </summary>
    public enum ProductType
    {
        Priravo,
        YasenTKL,
        GalnoLin
    }
}
