/*
 * Token categories produced when reading Well-known Text.
 */
namespace Data.Gis.Model.GeoObject.Converters.WellKnownText
{
    enum TokenType
    {
        Word,
        Number,
        Eol,
        Eof,
        Whitespace,
        Symbol
    }
}
