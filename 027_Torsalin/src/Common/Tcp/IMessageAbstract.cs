namespace Torsalin.Common.Tcp
{
    /// <summary>
    /// Addressee of the data a TCP channel data sender passes on.
    /// </summary>
    public interface IMessageAbstract
    {
    }
}
