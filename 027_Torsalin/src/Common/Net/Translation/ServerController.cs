namespace Torsalin.Common.Net.Translation
{
    /// <summary>
    /// Chain ids of the translation relay: chains are numbered 1-255, 0 carries sync and ack
    /// packets, and the main chain, opened at start, is 1.
    /// </summary>
    public static class ServerController
    {
        public const byte ChainIdMain = 1;
    }
}
