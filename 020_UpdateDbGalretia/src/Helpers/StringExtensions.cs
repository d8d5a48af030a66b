namespace UpdateDb.Galretia
{
    public static class StringExtensions
    {
        /// <summary>
        /// string.Format written on the format itself: "select {0} from {1}".FormatString(a, b).
        /// </summary>
        public static string FormatString(this string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }
}
