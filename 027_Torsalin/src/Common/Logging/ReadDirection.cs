namespace Torsalin.Common.Logging
{
    /// <summary>
    /// Direction to read from a starting message id.
    /// </summary>
    public enum ReadDirection
    {
        Forward,
        Backward
    }
}
