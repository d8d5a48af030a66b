namespace Torsalin.Common.Logging
{
    /// <summary>
    /// Negative ids used as markers for the first and last event instead of a real message id.
    /// </summary>
    public struct LogReaderConsts
    {
        public const int FirstEvent = -1;
        public const int LastEvent = -2;
    }
}
