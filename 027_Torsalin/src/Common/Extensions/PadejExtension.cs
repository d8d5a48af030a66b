using System;

namespace Torsalin.Common.Extensions
{
    /// <summary>
    /// Падежи русского языка.
    /// </summary>
    public enum Padej
    {
        Imenit, Rodit, Datel, Vinit, Tvorit, Predlozhit
    }

    /// <summary>
    /// Склонение имени по падежам.
    /// </summary>
    public class PadejConverter
    {
        public PadejConverter(string firstName)
        {
            FirstName = new PadejName(firstName);
        }

        public PadejName FirstName { get; private set; }
    }

    /// <summary>
    /// Имя, склоняемое по окончанию: согласная, -й, -ь, -а, -я, -ия; прочие окончания не склоняются.
    /// </summary>
    public class PadejName
    {
        private readonly string name;

        public PadejName(string name)
        {
            this.name = name ?? string.Empty;
        }

        public string In(Padej padej)
        {
            if (padej == Padej.Imenit || name.Length < 2)
                return name;
            int p = (int)padej - 1;
            char last = char.ToLower(name[name.Length - 1]);
            char prev = char.ToLower(name[name.Length - 2]);
            string stem = name.Substring(0, name.Length - 1);
            if (last == 'й' || last == 'ь')
                return stem + new[] { "я", "ю", "я", "ем", "е" }[p];
            if (last == 'а')
                return stem + new[] { "жшчщгкх".IndexOf(prev) >= 0 ? "и" : "ы", "е", "у", "жшчщц".IndexOf(prev) >= 0 ? "ей" : "ой", "е" }[p];
            if (last == 'я')
                return stem + new[] { "и", prev == 'и' ? "и" : "е", "ю", "ей", prev == 'и' ? "и" : "е" }[p];
            if ("бвгджзклмнпрстфхцчшщ".IndexOf(last) >= 0)
                return name + new[] { "а", "у", "а", "ом", "е" }[p];
            return name;
        }
    }

    public static class PadejExtension
    {
        public static PadejConverter GetPadejConverter(this string value)
        {
            return new PadejConverter(value);
        }
    }
}
