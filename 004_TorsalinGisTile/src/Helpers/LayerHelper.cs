/*
 * Converts the application's style, label, geometry and colour models into their Mapsui
 * equivalents, and converts geometry back again. Style sets, label styles and point bitmaps are
 * cached in static dictionaries for the life of the process. Repeated conversions of the same
 * source object therefore return the same Mapsui instance, and each bitmap is registered with the
 * BitmapRegistry only once. ConvertStyle relies on ColorFromArgb and ConvertSymbolType, and
 * ConvertLabelStyle relies on SetAlignmentAndOffset. Geometry goes through well-known binary in
 * both directions.
 */
using System.Collections.Generic;
using Data.Gis.Model.Style;
using Mapsui.Layers;
using Mapsui.Styles;
using LabelStyle = Mapsui.Styles.LabelStyle;
using IStyle = Mapsui.Styles.IStyle;

namespace Torsalin.Gis.Tile.Helpers
{
	public static class LayerHelper
	{
		public const string TileImagePrefix = "/Torsalin.Gis.Tile;component/Images/";

		public const string PkKey = "id";

		public const string LabelKey = "label";

		/// <summary>
		/// Takes the data source from a Layer or a MemoryLayer. Returns null when the layer is
		/// neither, or when its data source is not a T.
		/// </summary>
		public static T GetProvider<T>(this ILayer baselayer) where T : class
		{
			var vlayer = baselayer as Layer;
			if (vlayer != null)
				return vlayer.DataSource as T;

			var memlayer = baselayer as MemoryLayer;
			return memlayer != null ? memlayer.DataSource as T : null;
		}

		/// <summary>
		/// Returns null for a null label. The cache key pairs the label object with the text, so
		/// one label used with two texts builds two entries, even though the text itself never goes
		/// into the style. A cached style is shared, so changing it changes it for every later
		/// caller.
		/// </summary>
		public static LabelStyle ConvertLabelStyle(Data.Gis.Model.Style.LabelStyle label, string labelText)
		{
			if (label == null)
				return null;

			var key = new LabelCompose { Label = label, Text = labelText };
			LabelStyle res;
			if (_registerLabelStyles.TryGetValue(key, out res))
				return res;

			var cssFont = new Font
			{
				FontFamily = label.Font.FontFamily.Name,
				Size = label.Font.Size
			};
			// The offset starts as (0, AlignmentToObjectOffset). SetAlignmentAndOffset replaces it
			// for every listed alignment, so only an alignment outside those cases keeps this
			// value.
			res = new LabelStyle
			{
				Enabled = true,
				Font = cssFont,
				ForeColor = ColorFromArgb(label.ForeColor),
				BackColor = new Brush(ColorFromArgb(label.BackColor)),
				Offset = new Offset { X = 0, Y = label.AlignmentToObjectOffset },
				Halo = new Pen(ColorFromArgb(label.BorderColor), label.BorderWidth),
			};

			SetAlignmentAndOffset(label.AlignmentToObject, label.AlignmentToObjectOffset, res);

			_registerLabelStyles.Add(key, res);

			return res;
		}

		/// <summary>
		/// The cache key is the style set alone. Whatever isPointStyle the first call passed
		/// decides whether the cached entry is a plain VectorStyle or a SymbolStyle for all later
		/// calls with that set. Rotation is never cached.
		/// </summary>
		public static IStyle ConvertStyle(StyleSet style, bool? isPointStyle, double? rotate)
		{
			if (style == null)
				return null;

			VectorStyle vector;
			if (!_registerStyles.TryGetValue(style, out vector))
			{
				vector = new VectorStyle
				{
					Enabled = true,
					Line = new Pen(ColorFromArgb(style.LineStyle.Color), style.LineStyle.Width),
					Outline =
						new Pen(ColorFromArgb(style.PolygonStyle.OutlineStyle.Color),
											  style.PolygonStyle.OutlineStyle.Width),
					Fill = new Brush(ColorFromArgb(style.PolygonStyle.FillColor))
				};

				if (isPointStyle.HasValue && isPointStyle.Value)
				{
					// -100 marks "no bitmap"; the later checks only test imageId > -1.
					int imageId = -100;
					// The lookup is evaluated last, so it runs only for a usable bitmap. A cache
					// hit puts the stored id into imageId and skips the block. A miss enters the
					// block, which encodes the bitmap as PNG and registers it once.
					if (style.PointStyle.PointType == PointType.Bitmap &&
						style.PointStyle.Bitmap != null &&
						style.PointStyle.Bitmap.PixelFormat != System.Drawing.Imaging.PixelFormat.Undefined &&
						!_registerBitmaps.TryGetValue(style.PointStyle.Bitmap, out imageId))
					{
						var ms = new System.IO.MemoryStream();
						var m = style.PointStyle.Bitmap;
						m.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
						imageId = BitmapRegistry.Instance.Register(ms);
						_registerBitmaps.Add(style.PointStyle.Bitmap, imageId);
					}

					// With a bitmap, the symbol is a pixel-sized image at scale 1. Otherwise it is
					// a vector shape in world units sized by VectorSize: for example, imageId -100
					// with VectorSize 5 gives a world-unit symbol at scale 5.
					var point = new SymbolStyle
					{
						BitmapId = imageId,
						SymbolType = imageId > -1 ? SymbolType.Rectangle : ConvertSymbolType(style.PointStyle.VectorType),
						UnitType = imageId > -1 ? UnitType.Pixel : UnitType.WorldUnit,
						SymbolScale = (imageId > -1 ? 1.0F : style.PointStyle.VectorSize),
						Fill = new Brush(ColorFromArgb(style.PointStyle.Color))
					};
					vector = point;
				}

				_registerStyles.Add(style, vector);
			}

			var pstyle = vector as SymbolStyle;
			// A rotation goes onto a copy of the cached symbol, so it does not change the rotation
			// for the other users of this style set.
			if (pstyle != null)
			{
				if (rotate.HasValue)
					return new SymbolStyle
					{
						BitmapId = pstyle.BitmapId,
						SymbolType = pstyle.SymbolType,
						UnitType = pstyle.UnitType,
						SymbolScale = pstyle.SymbolScale,
						Fill = pstyle.Fill,
						SymbolRotation = rotate.Value
					};
			}

			return vector;
		}

		/// <summary>
		/// Each listed alignment sets both anchors and overwrites both offset components. The
		/// offset is negated toward the top and left, so srcOffset 4 with СлеваВверху gives (-4,
		/// -4). Unlisted values leave the style untouched.
		/// </summary>
		private static void SetAlignmentAndOffset(LabelAlignment srcAlignment, int srcOffset, LabelStyle dstStyle)
		{
			switch (srcAlignment)
			{
				case LabelAlignment.Вверху:
					dstStyle.HorizontalAlignment = LabelStyle.HorizontalAlignmentEnum.Center;
					dstStyle.VerticalAlignment = LabelStyle.VerticalAlignmentEnum.Bottom;
					dstStyle.Offset.X = 0;
					dstStyle.Offset.Y = -srcOffset;
					break;

				case LabelAlignment.Внизу:
					dstStyle.HorizontalAlignment = LabelStyle.HorizontalAlignmentEnum.Center;
					dstStyle.VerticalAlignment = LabelStyle.VerticalAlignmentEnum.Top;
					dstStyle.Offset.X = 0;
					dstStyle.Offset.Y = srcOffset;
					break;

				case LabelAlignment.ПоЦентру:
					dstStyle.HorizontalAlignment = LabelStyle.HorizontalAlignmentEnum.Center;
					dstStyle.VerticalAlignment = LabelStyle.VerticalAlignmentEnum.Center;
					dstStyle.Offset.X = 0;
					dstStyle.Offset.Y = 0;
					break;

				case LabelAlignment.СлеваВнизу:
					dstStyle.HorizontalAlignment = LabelStyle.HorizontalAlignmentEnum.Left;
					dstStyle.VerticalAlignment = LabelStyle.VerticalAlignmentEnum.Center;
					dstStyle.Offset.X = -srcOffset;
					dstStyle.Offset.Y = 0;
					break;

				case LabelAlignment.СлеваВверху:
					dstStyle.HorizontalAlignment = LabelStyle.HorizontalAlignmentEnum.Left;
					dstStyle.VerticalAlignment = LabelStyle.VerticalAlignmentEnum.Bottom;
					dstStyle.Offset.X = -srcOffset;
					dstStyle.Offset.Y = -srcOffset;
					break;

				case LabelAlignment.Слева:
					dstStyle.HorizontalAlignment = LabelStyle.HorizontalAlignmentEnum.Left;
					dstStyle.VerticalAlignment = LabelStyle.VerticalAlignmentEnum.Top;
					dstStyle.Offset.X = -srcOffset;
					dstStyle.Offset.Y = srcOffset;
					break;

				case LabelAlignment.СправаВнизу:
					dstStyle.HorizontalAlignment = LabelStyle.HorizontalAlignmentEnum.Right;
					dstStyle.VerticalAlignment = LabelStyle.VerticalAlignmentEnum.Center;
					dstStyle.Offset.X = srcOffset;
					dstStyle.Offset.Y = 0;
					break;

				case LabelAlignment.СправаВверху:
					dstStyle.HorizontalAlignment = LabelStyle.HorizontalAlignmentEnum.Right;
					dstStyle.VerticalAlignment = LabelStyle.VerticalAlignmentEnum.Bottom;
					dstStyle.Offset.X = srcOffset;
					dstStyle.Offset.Y = -srcOffset;
					break;

				case LabelAlignment.Справа:
					dstStyle.HorizontalAlignment = LabelStyle.HorizontalAlignmentEnum.Right;
					dstStyle.VerticalAlignment = LabelStyle.VerticalAlignmentEnum.Top;
					dstStyle.Offset.X = srcOffset;
					dstStyle.Offset.Y = srcOffset;
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Окружность and Прямоугольник both give Ellipse; any other vector type gives Rectangle.
		/// </summary>
		private static SymbolType ConvertSymbolType(VectorType vt)
		{
			switch (vt)
			{
				case VectorType.Окружность:
				case VectorType.Прямоугольник:
					return SymbolType.Ellipse;

				default:
					return SymbolType.Rectangle;
			}
		}


		/// <summary>
		/// Both conversions serialise to well-known binary and parse it with the other library, so
		/// the result holds only what WKB carries.
		/// </summary>
		public static Mapsui.Geometries.IGeometry ConvertGeom(Data.Gis.Model.GeoObject.Geometries.IGeometry srcGeom)
		{
			return Mapsui.Converters.WellKnownBinary.GeometryFromWKB.Parse(srcGeom.AsBinary());
		}

		public static Data.Gis.Model.GeoObject.Geometries.Geometry ConvertGeomRevert(Mapsui.Geometries.IGeometry srcGeom)
		{
			return Data.Gis.Model.GeoObject.Converters.WellKnownBinary.GeometryFromWKB.Parse(srcGeom.AsBinary());
		}

		/// <summary>
		/// Copies the alpha, red, green and blue channels unchanged.
		/// </summary>
		public static Mapsui.Styles.Color ColorFromArgb(System.Drawing.Color srcColor)
		{
			return Mapsui.Styles.Color.FromArgb(srcColor.A, srcColor.R, srcColor.G, srcColor.B);
		}


		/// <summary>
		/// Process-wide caches that this class never empties; the source objects stay alive as
		/// keys.
		/// </summary>
		private static Dictionary<LabelCompose, LabelStyle> _registerLabelStyles = new Dictionary
			<LabelCompose, LabelStyle>();
		private static Dictionary<StyleSet, VectorStyle> _registerStyles = new Dictionary<StyleSet, VectorStyle>();
		private static Dictionary<System.Drawing.Bitmap, int> _registerBitmaps = new Dictionary<System.Drawing.Bitmap, int>();

		/// <summary>
		/// Cache key for label styles. Two keys are equal when their labels are equal by the label
		/// type's Equals and their texts are equal ordinal strings, or both null.
		/// </summary>
		internal class LabelCompose
		{
			public Data.Gis.Model.Style.LabelStyle Label { get; set; }
			public string Text { get; set; }

			protected bool Equals(LabelCompose other)
			{
				return object.Equals(Label, other.Label) && string.Equals(Text, other.Text);
			}

			public override int GetHashCode()
			{
				unchecked
				{
					// Combines the two hashes with the 397 multiplier. A null part counts as 0,
					// and unchecked lets the product wrap instead of throwing.
					return ((Label != null ? Label.GetHashCode() : 0) * 397) ^
						   (Text != null ? Text.GetHashCode() : 0);
				}
			}

			public override bool Equals(object obj)
			{
				if (obj == null)
					return false;
				if (ReferenceEquals(this, obj))
					return true;
				// An exact type match is required, so an instance of a subclass never equals a
				// LabelCompose.
				if (obj.GetType() != this.GetType())
					return false;
				return Equals((LabelCompose)obj);
			}
		}
	}


}
