/*
 * Holds the full style set for one layer. It has three label styles (hint, label, additional
 * label), default line, polygon and point styles, and for each geometry kind the width, colour and
 * transparency applied when an object is selected. The selection colours are XmlIgnore and travel
 * as text through their matching Xml* string properties. PropertyOrder and Category attributes set
 * the grid order and grouping. The default constructor fills every member with new objects and
 * preset values, Clone copies each nested style, and Dispose releases the point, label and hint
 * styles.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using Data.Gis.Model.Utility;

using System.Xml.Serialization;


namespace Data.Gis.Model.Style
{
    /// <summary>
    /// Набор стилей (Слоя)
    /// </summary>
    public class StyleSet : ICloneable, IDisposable
    {
        /// <summary>
        /// PropertyOrder 1–3 keeps the three label styles at the top when PropertySorter orders the
        /// grid.
        /// </summary>
        [PropertyOrder(01)]
        [Category("1.Основные")]
        [DisplayName("Всплывающая подсказка")]
        [XmlElement]
        public LabelStyle Hint
        {
            get;
            set;
        }
        [PropertyOrder(02)]
        [Category("1.Основные")]
        [DisplayName("Подпись")]
        [XmlElement]
        public LabelStyle Label
        {
            get;
            set;
        }
        [PropertyOrder(03)]
        [Category("1.Основные")]
        [DisplayName("Дополнительная подпись")]
        [XmlElement]
        public LabelStyle AdditionalLabel
        {
            get;
            set;
        }

        //---------------------------------------------
        [DisplayName("Стиль линии")]
        [Category("3.Линия")]
        [PropertyOrder(10)]
        [Description("Стиль линии по умолчанию")]
        [XmlElement()]
        public StyleLine LineStyle
        {
            get;
            set;
        }
        /// <summary>
        /// Extra width for lines when an object is selected; the default constructor sets 5.
        /// </summary>
        [DisplayName("Изменение ширины")]
        [Category("3.Линия")]
        [PropertyOrder(11)]
        [Description("Расширение линии при выделении")]
        [XmlElement]
        public Single LineWidthSelectionChange
        {
            get;
            set;
        }
        /// <summary>
        /// The colour is kept out of XML here and written through XmlLineColorSelectionChange
        /// instead.
        /// </summary>
        [DisplayName("Изменение цвета")]
        [Category("3.Линия")]
        [PropertyOrder(11)]
        [Description("Цвет линии при выделении")]
        [XmlIgnore]
        public Color LineColorSelectionChange
        {
            get;
            set;
        }

        /// <summary>
        /// Although it has no XML attribute, this public int is still serialized, because
        /// XmlSerializer writes public read/write properties by default.
        /// </summary>
        [DisplayName("Изменение прозрачности")]
        [Category("3.Линия")]
        [PropertyOrder(11)]
        [Description("Прозрачность линии при выделении")]
        public int LineTransparentSelectionChange
        {
            get;
            set;
        }

        [XmlElement("LineColorSelectionChange")]
        [Browsable(false)]
        public string XmlLineColorSelectionChange
        {
            // Uses the same string format as LabelStyle's colours, e.g. "NamedColor:Red" for the
            // default value.
            get
            {
                return Data.Gis.Model.Utility.XmlUtility.SerializeHelpers.SerializeColor(LineColorSelectionChange);
            }

            set
            {
                LineColorSelectionChange = Data.Gis.Model.Utility.XmlUtility.SerializeHelpers.DeserializeColor(value);
            }
        }
        //-----------------------------------------------------------
        [DisplayName("Стиль полигона")]
        [Category("4.Полигон")]
        [PropertyOrder(40)]
        [Description("Стиль полигона по умолчнию")]
        [XmlElement()]
        public StylePolygon PolygonStyle
        {
            get;
            set;
        }
        /// <summary>
        /// Order 11 is lower than PolygonStyle's 40, so this entry and the transparency entry sort
        /// ahead of the polygon style itself; equal orders fall back to name order.
        /// </summary>
        [DisplayName("Изменение цвета")]
        [Category("4.Полигон")]
        [PropertyOrder(11)]
        [Description("Цвет при полигона при выделении")]
        [XmlIgnore]
        public Color PolygonColorSelectionChange
        {
            get;
            set;
        }
        [DisplayName("Изменение прозрачности")]
        [Category("4.Полигон")]
        [PropertyOrder(11)]
        [Description("Прозрачность полигона при выделении")]
        [XmlElement]
        public int PolygonTransparentSelectionChange
        {
            get;
            set;
        }

        [XmlElement("PolygonColorSelectionChange")]
        [Browsable(false)]
        public string XmlPolygonColorSelectionChange
        {
            get
            {
                return Data.Gis.Model.Utility.XmlUtility.SerializeHelpers.SerializeColor(PolygonColorSelectionChange);
            }

            set
            {
                PolygonColorSelectionChange = Data.Gis.Model.Utility.XmlUtility.SerializeHelpers.DeserializeColor(value);
            }
        }
        //---------------------------------------------------------------------
        [DisplayName("Стиль точки")]
        [Category("2.Точка")]
        [PropertyOrder(70)]
        [Description("Стиль точки по умолчанию")]
        [XmlElement()]
        public StylePoint PointStyle
        {
            get;
            set;
        }
        /// <summary>
        /// Set to 5 by the parameterless constructor, the same as the line width change.
        /// </summary>
        [DisplayName("Изменение ширины")]
        [Category("2.Точка")]
        [PropertyOrder(11)]
        [Description("Расширение точки при выделении")]
        [XmlElement]
        public Single PointWidthSelectionChange
        {
            get;
            set;
        }
        [DisplayName("Изменение цвета")]
        [Category("2.Точка")]
        [PropertyOrder(11)]
        [Description("Цвет точки при выделении")]
        [XmlIgnore]
        public Color PointColorSelectionChange
        {
            get;
            set;
        }
        [DisplayName("Изменение прозрачности")]
        [Category("2.Точка")]
        [PropertyOrder(11)]
        [Description("Прозрачность точки при выделении")]
        [XmlElement]
        public int PointTransparentSelectionChange
        {
            get;
            set;
        }
        [XmlElement("PointColorSelectionChange")]
        [Browsable(false)]
        public string XmlPointColorSelectionChange
        {
            get
            {
                return Data.Gis.Model.Utility.XmlUtility.SerializeHelpers.SerializeColor(PointColorSelectionChange);
            }

            set
            {
                PointColorSelectionChange = Data.Gis.Model.Utility.XmlUtility.SerializeHelpers.DeserializeColor(value);
            }
        }

       
        /// <summary>
        /// Defaults: line change 5, Red, 50; polygon change BlueViolet, 50; point change 5, Red,
        /// 50; three separate LabelStyle instances, each with its own font, passed as Label, Hint
        /// and AdditionalLabel.
        /// </summary>
        public StyleSet()
            : this(new StyleLine(), 5, Color.Red, 50,new StylePolygon(), Color.BlueViolet, 50, new StylePoint(), 5, Color.Red, 50, new LabelStyle(), new LabelStyle(), new LabelStyle()) { }


        /// <summary>
        /// This overload does not set AdditionalLabel, so it stays null.
        /// </summary>
        public StyleSet(StyleLine LineStyle, Single widLineChange, Color clrLineChange, int traspLineChange,
            StylePolygon PolygonStyle, Color clrPolygonChange, int traspPolygonChange,
            StylePoint PointStyle, Single widPointChange, Color clrPointChange, int traspPointChange, LabelStyle Label, LabelStyle Hint)
        {
            // The this. qualifier is needed because the parameters share the properties' names.
            this.LineStyle = LineStyle;
            this.LineWidthSelectionChange = widLineChange;
            this.LineColorSelectionChange = clrLineChange;
            this.LineTransparentSelectionChange = traspLineChange;

            this.PolygonStyle = PolygonStyle;
            this.PolygonColorSelectionChange = clrPolygonChange;
            this.PolygonTransparentSelectionChange = traspPolygonChange;

            this.PointStyle = PointStyle;
            this.PointWidthSelectionChange = widPointChange;
            this.PointColorSelectionChange = clrPointChange;

            this.PointTransparentSelectionChange = traspPointChange;
            this.Label = Label;
            this.Hint = Hint;
        }

        /// <summary>
        /// Full overload that sets every member, including AdditionalLabel, which may be null as
        /// Clone passes it.
        /// </summary>
        public StyleSet(StyleLine LineStyle, Single widLineChange, Color clrLineChange, int traspLineChange,
            StylePolygon PolygonStyle, Color clrPolygonChange, int traspPolygonChange,
            StylePoint PointStyle, Single widPointChange, Color clrPointChange, int traspPointChange, LabelStyle Label, LabelStyle Hint, LabelStyle AdditionalLabel)
        {
            this.LineStyle = LineStyle;
            this.LineWidthSelectionChange = widLineChange;
            this.LineColorSelectionChange = clrLineChange;
            this.LineTransparentSelectionChange = traspLineChange;

            this.PolygonStyle = PolygonStyle;
            this.PolygonColorSelectionChange = clrPolygonChange;
            this.PolygonTransparentSelectionChange = traspPolygonChange;

            this.PointStyle = PointStyle;
            this.PointWidthSelectionChange = widPointChange;
            this.PointColorSelectionChange = clrPointChange;

            this.PointTransparentSelectionChange = traspPointChange;
            this.Label = Label;
            this.Hint = Hint;

            this.AdditionalLabel = AdditionalLabel;
        }




        /// <summary>
        /// Deep copy: every nested style is cloned, so the copy needs the six other nested styles set,
        /// none null; AdditionalLabel may be null.
        /// </summary>
        public object Clone()
        {
            // Colours, widths and transparencies are value types and are copied as they are; only
            // the nested style objects are cloned.
            return new StyleSet((StyleLine)LineStyle.Clone(), this.LineWidthSelectionChange,
                this.LineColorSelectionChange, this.LineTransparentSelectionChange,
                (StylePolygon)PolygonStyle.Clone(), this.PolygonColorSelectionChange,
                this.PolygonTransparentSelectionChange, (StylePoint)PointStyle.Clone(), this.PointWidthSelectionChange,
                this.PointColorSelectionChange, this.PointTransparentSelectionChange,
                (LabelStyle)this.Label.Clone(), (LabelStyle)this.Hint.Clone(),
                this.AdditionalLabel == null ? null : (LabelStyle)this.AdditionalLabel.Clone());
        }




        #region IDisposable Members

        /// <summary>
        /// PointStyle, Label and Hint must be non-null here or the call throws
        /// NullReferenceException; each LabelStyle disposes its own font.
        /// </summary>
        public void Dispose()
        {
            this.PointStyle.Dispose();
            this.Label.Dispose();
            this.Hint.Dispose();
        }

        #endregion
    }
}
