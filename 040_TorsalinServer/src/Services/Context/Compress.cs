namespace Torsalin.Server.Services.Context
{
    // Режим сжатия передаваемых данных
    public enum Compress
    {
        /// <summary>
        /// Flags-style values: Reply compresses responses and Request compresses requests.
        /// </summary>
        None = 0,
        Reply = 1,
        Request = 2
    }
}
