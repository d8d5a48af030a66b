namespace Torsalin.MetaData.Interfaces
{
    /// <summary>
    /// Configuration of a grid (GridDefinition), as a selection box visualizer refers to it.
    /// </summary>
    public interface IGridConfiguration : IConfiguration
    {
    }
}
