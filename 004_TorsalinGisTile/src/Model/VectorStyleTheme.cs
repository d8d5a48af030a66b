using System;
using System.Collections.Generic;
using System.Linq;
using Mapsui.Providers;
using Mapsui.Styles;
using Mapsui.Styles.Thematics;

namespace Torsalin.Gis.Tile.Model
{
    /// <summary>
    /// Класс описывает тему оформления векторного слоя на карте
    /// </summary>
    public class VectorStyleTheme : Style, IThemeStyle
    {
        /// <summary>
        ///  Стили, переданные для отображения
        /// </summary>
        private readonly Dictionary<string, IStyle> passedStyles;

        /// <summary>
        /// Поле, по которому нужно отображать стиль
        /// </summary>
        private string columnName;

        /// <summary>
        /// Стиль по умолчанию
        /// </summary>
        public IStyle DefaultStyle { get; set; }

        /// <summary>
        /// Создает класс для отображения стиля
        /// </summary>
        /// <param name="shapeColumnName"> Поле, по которому нужно отображать стиль</param>
        /// <param name="defStyle"> Стиль по умолчанию</param>
        /// <param name="stylesToGive"> Стили, переданные для отображения</param>
        public VectorStyleTheme(string shapeColumnName, IStyle defStyle, Dictionary<string, IStyle> stylesToGive)
        {
            // Null or blank leaves every feature on the default style (see GetStyle).
            columnName = shapeColumnName;
            // May be null, in which case GetStyle returns null for every unmatched feature.
            DefaultStyle = defStyle;
            // A null dictionary becomes empty, so the lookups below never hit a null reference. A
            // dictionary passed in is kept by reference, not copied.
            passedStyles = stylesToGive ?? new Dictionary<string, IStyle>();
        }

        /// <summary>
        /// Получение стиля для фигуры
        /// </summary>
        /// <param name="feature"> Фигура</param>
        /// <returns> Стиль</returns>
        public IStyle GetStyle(IFeature feature)
        {
            // With no column set there is nothing to match, so the lookup is skipped.
            if (string.IsNullOrWhiteSpace(columnName))
                return DefaultStyle;

            // Checked before the indexer so that features lacking the column fall back to the
            // default style instead of being read.
            if (!feature.Fields.Contains(columnName))
                return DefaultStyle;

            // Matching is on the value's ToString text, e.g. an int 5 matches key "5". A null
            // value in the field falls back to the default style.
            string lblColVal = feature[columnName]?.ToString();
            if (lblColVal == null)
                return DefaultStyle;
            // Unknown values fall back to the default. Keys use the dictionary's own comparer,
            // which is case-sensitive unless the caller set another.
            if (!passedStyles.ContainsKey(lblColVal))
                return DefaultStyle;

            return passedStyles[lblColVal];
        }
    }
}
