/*
 * Keeps map display styles keyed by a map controller type's full name and a style name, optionally
 * narrowed to one object id. The constructor fills a fixed default table once: StyleSet objects
 * built from resolved icons, colors and widths for the tile controller, and ready-made strings for
 * the MapX controller. AddStyle and Load fill a separate list of overrides, and GetStyle searches
 * that list first, then the defaults, and throws UIException when neither has a match. Save writes
 * only the overrides out as a StringCollection that Load accepts back, and Dispose disposes every
 * stored style value that implements IDisposable in both lists.
 */
using Data.Gis.Services;
using Data.Gis.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Media.Imaging;
using Torsalin.GenUI.Interfaces;
using Torsalin.ReferenceCollector;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using System.IO;
using Data.Gis.Model.Style;

using Priravo.Common;
using System.Linq;
using Torsalin.Gis.MapX;
using Torsalin.Gis.Tile;
using System.Collections;

using System.Collections.Specialized;

namespace Priravo.Controls.GisControls
{
    /// <summary>
    /// Менеджер стилей
    /// </summary>
    public class GisStyleManager : IGisStyleManager, IDisposable
    {
        #region Names styles
        /// <summary>
        /// Style names used as lookup keys together with a controller type. The same name maps to a
        /// StyleSet under the tile controller and to a string under the MapX controller, so callers
        /// must cast the result of GetStyle according to the controller they passed. MarkStyle has
        /// a default only for the tile controller, and MobObjInGroup has one only for MapX.
        /// </summary>
        public const string MarkStyle = "MarkStyle";
        public const string ProdNaletFireStyle = "ProdNaletFireStyle";
        public const string LikNaletFireStyle = "LikNaletFireStyle";
        public const string LokNaletFireStyle = "LokNaletFireStyle";
        public const string KchsNaletFireStyle = "KchsNaletFireStyle";
        /// <summary>
        /// The four plain fire names and the four "Nalet" names above form pairs by prefix (Prod,
        /// Lik, Lok, Kchs). Every one of these eight names is registered for both controllers in
        /// the constructor.
        /// </summary>
        public const string ProdFireStyle = "ProdFireStyle";
        public const string LikFireStyle = "LikFireStyle";
        public const string KchsFireStyle = "KchsFireStyle";
        public const string LokFireStyle = "LokFireStyle";
        public const string MobObjStyle = "MobObjStyle";
        public const string EventStyle = "EventStyle";
        public const string ISDMStyle = "ISDMStyle";
        public const string AreaStyle = "AreaStyle";
        /// <summary>
        /// TrackStyle and GpsCourseStyle are two separate keys with different line styles. In the
        /// tile table TrackStyle gets the wide tomato line and GpsCourseStyle gets the thin blue
        /// dashed one.
        /// </summary>
        public const string TrackStyle = "TrackStyle";
        public const string GpsCourseStyle = "GpsCourseStyle";
        public const string MobObjInGroup = "MobObjInGroup";
        public const string FireForecastStyle = "FireForecastStyle";

        /// <summary>
        /// Each of these five names (three Brasario styles, Alo and Okatok) has both a tile
        /// StyleSet and a MapX string registered by the constructor.
        /// </summary>
        public const string BrasarioFireStyle = "BrasarioFireStyle";
        public const string BrasarioCameraStyle = "BrasarioCameraStyle";
        public const string BrasarioPdoStyle = "BrasarioPdoStyle";
        public const string AloStyle = "AloStyle";
        public const string OkatokStyle = "OkatokStyle";

        /// <summary>
        /// These four names are registered only for the tile controller, so asking for any of them
        /// with the MapX controller type ends in the "style not found" error.
        /// </summary>
        public const string FlightPlanStyle = "FlightPlanStyle";
        public const string FlightPlanPointStyle = "FlightPlanPointStyle";
        public const string FlightPlanSelectPointStyle = "FlightPlanSelectPointStyle";
        public const string PhotoPointStyle = "PhotoPointStyle";

        /// <summary>
        /// Registered only for the tile controller; it is the one default that sets an additional
        /// label besides the main label.
        /// </summary>
        public const string MeteoStyle = "MeteoStyle";
        #endregion

        /// <summary>
        /// Overrides added through AddStyle or restored by Load. GetStyle searches this list before
        /// the defaults, and it is the only list Save writes out. Load replaces the whole list with
        /// a new instance, so overrides added earlier are dropped on every Load.
        /// </summary>
        List<StyleSaver> loadedStyles;
        /// <summary>
        /// Built-in styles filled once in the constructor and never changed afterwards. GetStyle
        /// falls back to it by controller type and name only, ignoring object ids. No two entries
        /// share the same controller type and name, so FirstOrDefault finds exactly one entry or
        /// none.
        /// </summary>
        List<StyleSaver> defaultStyles;

        /// <summary>
        /// Builds every default style up front, so each icon is resolved and converted once per
        /// manager instance rather than on each lookup. A failure to resolve or convert any icon
        /// here makes the whole construction throw.
        /// </summary>
        public GisStyleManager()
        {
            // Both lists start empty and non-null, which GetStyle and the private AddStyle rely on
            // because they query loadedStyles without a null check.
            loadedStyles = new List<StyleSaver>();
            defaultStyles = new List<StyleSaver>();

            // The one resolver is used for every icon below. The second argument to Resolve is the
            // requested size, 32 for most markers, 24 for flight plan points and 64 for mobile
            // objects. Each result is cast to BitmapSource, and the cast throws
            // InvalidCastException if the resolver returns a different kind of image.
            IUIImageResolver imageResolver = RC.Get<IUIImageResolver>();

            // The nested initializer "PointStyle = { ... }" has no "new", so C# sets PointType and
            // Bitmap on the PointStyle instance the StyleSet already holds instead of replacing
            // it. The same holds for Label below. It is the same effect as the step-by-step
            // assignments used for the other styles.
            StyleSet markStyle = new StyleSet()
            {
                PointStyle =
                {
                    PointType = PointType.Image
                    , Bitmap = BitmapFromSource((BitmapSource) imageResolver.Resolve("pinBlue.ico", 32))
                }
            };
            // Registered under PhotoPointStyle for the tile controller. It sets only the point
            // image, so its label keeps whatever StyleSet gives by default.
            StyleSet photocameraImageStyle = new StyleSet()
            {
                PointStyle =
                {
                    PointType = PointType.Image
                    , Bitmap = BitmapFromSource((BitmapSource) imageResolver.Resolve("photocamera.ico", 32))
                }
            };
            // The label is switched on and pushed 20 units away from the point, the same offset
            // the fire markers use, so text does not cover the 32-pixel icon.
            StyleSet aloStyle = new StyleSet()
            {
                PointStyle =
                {
                    PointType = PointType.Image
                    , Bitmap = BitmapFromSource((BitmapSource) imageResolver.Resolve("alo1.ico", 32))
                }
                ,
                Label =
                {
                    Enabled = true
                    , AlignmentToObjectOffset = 20
                }
            };
            // Unlike aloStyle, the label is enabled without setting AlignmentToObjectOffset, so it
            // keeps the StyleSet default offset.
            StyleSet okatokStyle = new StyleSet()
            {
                PointStyle =
                {
                    PointType = PointType.Image
                    , Bitmap = BitmapFromSource((BitmapSource) imageResolver.Resolve("okatok1.ico", 32))
                }
                ,
                Label =
                {
                    Enabled = true
                }
            };

          

            #region Mobile objects

            // Mobile objects use the largest icon in the table (64) with the label switched off.
            // UseRotateVector is set to false, so the style does not ask for the icon to be turned
            // along a direction vector.
            StyleSet mobObjstyle = new StyleSet();
            mobObjstyle.PointStyle.PointType = PointType.Image;
            mobObjstyle.PointStyle.Bitmap = BitmapFromSource((BitmapSource)imageResolver.Resolve("Airplane_white(2).ico", 64));
            mobObjstyle.PointStyle.UseRotateVector = false;
            mobObjstyle.Label.Enabled = false;

            #endregion
            #region Event point
            // Uses the same pinBlue icon and size as markStyle, but BitmapFromSource runs again,
            // so the event and mark styles each own a separate Bitmap instance. Disposing one does
            // not affect the other.
            StyleSet eventstyle = new StyleSet();
            eventstyle.PointStyle.PointType = PointType.Image;
            eventstyle.PointStyle.Bitmap = BitmapFromSource((BitmapSource)imageResolver.Resolve("pinBlue.ico", 32));
            eventstyle.Label.Enabled = true;
            #endregion
            #region Prod fire
            // All eight fire markers follow one pattern: a 32-pixel image, the label on, and a
            // label offset of 20. Only the icon file differs between them, so a change to layout
            // or label placement has to be repeated in each block.
            StyleSet prodFireStyle = new StyleSet();
            prodFireStyle.PointStyle.PointType = PointType.Image;
            prodFireStyle.PointStyle.Bitmap = BitmapFromSource((BitmapSource)imageResolver.Resolve("fire_red.ico", 32));
            prodFireStyle.Label.Enabled = true;
            prodFireStyle.Label.AlignmentToObjectOffset = 20;
            #endregion
            #region Lok fire
            // Same layout as the prod fire style, with a different icon.
            StyleSet lokFireStyle = new StyleSet();
            lokFireStyle.PointStyle.PointType = PointType.Image;
            lokFireStyle.PointStyle.Bitmap = BitmapFromSource((BitmapSource)imageResolver.Resolve("fire_green.ico", 32));
            lokFireStyle.Label.Enabled = true;
            lokFireStyle.Label.AlignmentToObjectOffset = 20;
            #endregion
            #region Lik fire
            // Same layout as the prod fire style, with a different icon.
            StyleSet likFireStyle = new StyleSet();
            likFireStyle.PointStyle.PointType = PointType.Image;
            likFireStyle.PointStyle.Bitmap = BitmapFromSource((BitmapSource)imageResolver.Resolve("fire_black.ico", 32));
            likFireStyle.Label.Enabled = true;
            likFireStyle.Label.AlignmentToObjectOffset = 20;
            #endregion
            #region Kchs fire
            // Same layout as the prod fire style, with a different icon.
            StyleSet kchsFireStyle = new StyleSet();
            kchsFireStyle.PointStyle.PointType = PointType.Image;
            kchsFireStyle.PointStyle.Bitmap = BitmapFromSource((BitmapSource)imageResolver.Resolve("fire_kchs.ico", 32));
            kchsFireStyle.Label.Enabled = true;
            kchsFireStyle.Label.AlignmentToObjectOffset = 20;
            #endregion
            #region Prod fire naled
            // The four "Nalet" styles reuse the fire icon names with a "_nalet" suffix and keep
            // the same label settings as the plain fire styles.
            StyleSet prodFireNaletStyle = new StyleSet();
            prodFireNaletStyle.PointStyle.PointType = PointType.Image;
            prodFireNaletStyle.PointStyle.Bitmap = BitmapFromSource((BitmapSource)imageResolver.Resolve("fire_red_nalet.ico", 32));
            prodFireNaletStyle.Label.Enabled = true;
            prodFireNaletStyle.Label.AlignmentToObjectOffset = 20;
            #endregion
            #region Lok fire naled
            StyleSet lokFireNaletStyle = new StyleSet();
            lokFireNaletStyle.PointStyle.PointType = PointType.Image;
            lokFireNaletStyle.PointStyle.Bitmap = BitmapFromSource((BitmapSource)imageResolver.Resolve("fire_green_nalet.ico", 32));
            lokFireNaletStyle.Label.Enabled = true;
            lokFireNaletStyle.Label.AlignmentToObjectOffset = 20;
            #endregion
            #region Kchs fire naled
            StyleSet kchsFireNaletStyle = new StyleSet();
            kchsFireNaletStyle.PointStyle.PointType = PointType.Image;
            kchsFireNaletStyle.PointStyle.Bitmap = BitmapFromSource((BitmapSource)imageResolver.Resolve("fire_kchs_nalet.ico", 32));
            kchsFireNaletStyle.Label.Enabled = true;
            kchsFireNaletStyle.Label.AlignmentToObjectOffset = 20;
            #endregion
            #region Lik fire naled
            StyleSet likFireNaletStyle = new StyleSet();
            likFireNaletStyle.PointStyle.PointType = PointType.Image;
            likFireNaletStyle.PointStyle.Bitmap = BitmapFromSource((BitmapSource)imageResolver.Resolve("fire_black_nalet.ico", 32));
            likFireNaletStyle.Label.Enabled = true;
            likFireNaletStyle.Label.AlignmentToObjectOffset = 20;
            #endregion
            #region Brasario fire
            // The three Brasario point styles below follow the same 32-pixel image, label on,
            // offset 20 pattern as the fire markers.
            StyleSet brasarioFireStyle = new StyleSet();
            brasarioFireStyle.PointStyle.PointType = PointType.Image;
            brasarioFireStyle.PointStyle.Bitmap = BitmapFromSource((BitmapSource)imageResolver.Resolve("brasario.ico", 32));
            brasarioFireStyle.Label.Enabled = true;
            brasarioFireStyle.Label.AlignmentToObjectOffset = 20;

           


            #endregion
            #region Brasario camera
            // Same layout as the Brasario fire style; registered under BrasarioCameraStyle.
            StyleSet brasarioCameraStyle = new StyleSet();
            brasarioCameraStyle.PointStyle.PointType = PointType.Image;
            brasarioCameraStyle.PointStyle.Bitmap = BitmapFromSource((BitmapSource)imageResolver.Resolve("camera.ico", 32));
            brasarioCameraStyle.Label.Enabled = true;
            brasarioCameraStyle.Label.AlignmentToObjectOffset = 20;
            #endregion
            #region Brasario PDO

           

            // Same layout as the Brasario fire style; registered under BrasarioPdoStyle.
            StyleSet brasarioPdoStyle = new StyleSet();
            brasarioPdoStyle.PointStyle.PointType = PointType.Image;
            brasarioPdoStyle.PointStyle.Bitmap = BitmapFromSource((BitmapSource)imageResolver.Resolve("flag_red.ico", 32));
            brasarioPdoStyle.Label.Enabled = true;
            brasarioPdoStyle.Label.AlignmentToObjectOffset = 20;
            #endregion


            #region ISDM
            // Polygon style with no point image. FillTrasparent is used as the alpha channel
            // further down, so a larger value gives a more opaque fill: 170 of 255 is about 67%
            // opacity.
            StyleSet isdmStyle = new StyleSet();
            isdmStyle.PolygonStyle.FillTrasparent = 170;
            // Color.FromArgb(alpha, baseColor) keeps the RGB of HotPink and replaces only its
            // alpha with 170. The alpha must be between 0 and 255, otherwise FromArgb throws
            // ArgumentException, so FillTrasparent has to be set before this line and stay in that
            // range.
            isdmStyle.PolygonStyle.FillColor = Color.FromArgb(isdmStyle.PolygonStyle.FillTrasparent, Color.HotPink);
            // The label background uses the same alpha as the fill, so label and polygon look
            // equally see-through.
            isdmStyle.Label.BackColor = Color.FromArgb(isdmStyle.PolygonStyle.FillTrasparent, Color.LightPink);
            isdmStyle.Label.Enabled = true;
            isdmStyle.Label.AlignmentToObjectOffset = 15;
            // The font size goes through SetFontSize rather than a property; the area style below
            // uses the same call with the same size 15.
            isdmStyle.Label.SetFontSize(15);
            #endregion
            #region Mob objs line
            // Registered under TrackStyle, not under a mobile-object name: it is the tile style
            // for track lines.
            StyleSet mobObjLineStyle = new StyleSet();
            mobObjLineStyle.LineStyle.Color = Color.Tomato;
            mobObjLineStyle.LineStyle.Enabled = true;
            mobObjLineStyle.LineStyle.LineDashStyle = LineDashStyle.Solid;
            mobObjLineStyle.LineStyle.Width = 8;
            // A chained assignment: EndCap gets NoAnchor first, and the same value is then
            // assigned to StartCap, so both ends of the line share one cap.
            mobObjLineStyle.LineStyle.StartCap = mobObjLineStyle.LineStyle.EndCap = System.Drawing.Drawing2D.LineCap.NoAnchor;
            // These three values are the selection variants of this line style: red color, width 2
            // and transparency 30. They are stored beside the normal settings in the same
            // StyleSet.
            mobObjLineStyle.LineColorSelectionChange = Color.Red;
            mobObjLineStyle.LineWidthSelectionChange = 2;
            mobObjLineStyle.LineTransparentSelectionChange = 30;
            #endregion
            #region Fire forecast
            // Fire forecast polygons with the label off. FillTrasparent is 25, the lowest of the
            // polygon styles in this table.
            StyleSet forecast = new StyleSet();
            forecast.PolygonStyle.FillTrasparent = 25;
            // Unlike the ISDM and area styles, FillColor is not built with Color.FromArgb from
            // FillTrasparent, so FillColor holds Orchid with its own full alpha of 255.
            forecast.PolygonStyle.FillColor = Color.Orchid;
            forecast.Label.Enabled = false;
            #endregion
            #region Mechanic
            // Registered under AreaStyle. It uses the ISDM pattern with alpha 200 of 255, about
            // 78% opacity, in green tones, with the same label offset 15 and font size 15.
            StyleSet areaStyle = new StyleSet();
            areaStyle.PolygonStyle.FillTrasparent = 200;
            areaStyle.PolygonStyle.FillColor = Color.FromArgb(areaStyle.PolygonStyle.FillTrasparent, Color.LimeGreen);
            areaStyle.Label.BackColor = Color.FromArgb(areaStyle.PolygonStyle.FillTrasparent, Color.PaleGreen);
            areaStyle.Label.Enabled = true;
            areaStyle.Label.AlignmentToObjectOffset = 15;
            areaStyle.Label.SetFontSize(15);
            #endregion
            #region Flight plan
            // A solid line of width 2 registered under FlightPlanStyle, with no point or label
            // settings.
            StyleSet flightPlanLineStyle = new StyleSet();
            flightPlanLineStyle.LineStyle.Color = Color.MediumVioletRed;
            flightPlanLineStyle.LineStyle.Enabled = true;
            flightPlanLineStyle.LineStyle.LineDashStyle = LineDashStyle.Solid;
            flightPlanLineStyle.LineStyle.Width = 2;

            // Normal flight plan point: a 24-pixel image with the label offset 20 so the text
            // clears the smaller icon.
            StyleSet flightPlanPointStyle = new StyleSet();
            flightPlanPointStyle.PointStyle.PointType = PointType.Image;
            flightPlanPointStyle.PointStyle.Bitmap = BitmapFromSource((BitmapSource)imageResolver.Resolve("ball_green.ico", 24));
            flightPlanPointStyle.Label.Enabled = true;
            flightPlanPointStyle.Label.AlignmentToObjectOffset = 20;
            #endregion

            #region Flight plan MetSelected


            
            // Selected flight plan point. It matches flightPlanPointStyle except for the icon, so
            // switching between the two styles changes only the picture.
            StyleSet flightPlanSelStyle = new StyleSet();
            flightPlanSelStyle.PointStyle.PointType = PointType.Image;
            flightPlanSelStyle.PointStyle.Bitmap = BitmapFromSource((BitmapSource)imageResolver.Resolve("ball_red.ico", 24));
            flightPlanSelStyle.Label.Enabled = true;
            flightPlanSelStyle.Label.AlignmentToObjectOffset = 20;

            // Despite its variable name, this thin blue dashed line is registered under
            // GpsCourseStyle. TrackStyle gets mobObjLineStyle instead.
            StyleSet trackStyle = new StyleSet();
            trackStyle.LineStyle.Enabled = true;
            trackStyle.LineStyle.Color = Color.Blue;
            trackStyle.LineStyle.LineDashStyle = LineDashStyle.Dash;
            trackStyle.LineStyle.Width = 1;

            #endregion

            #region Style sets
            // Every tile entry is keyed by the full name of Torsalin.Gis.Tile.MapController.
            // AddStyle and GetStyle compare that key with mapControllerType.FullName, so the
            // string form has to stay the same on both sides.
            defaultStyles.Add(new StyleSaver { MapControllerType = typeof(Torsalin.Gis.Tile.MapController).FullName, Name = PhotoPointStyle, Style = photocameraImageStyle });

            defaultStyles.Add(new StyleSaver { MapControllerType = typeof(Torsalin.Gis.Tile.MapController).FullName, Name = FlightPlanSelectPointStyle, Style = flightPlanSelStyle });
            // Here the local trackStyle (blue dashed) goes under the GpsCourseStyle name.
            defaultStyles.Add(new StyleSaver { MapControllerType = typeof(Torsalin.Gis.Tile.MapController).FullName, Name = GpsCourseStyle, Style = trackStyle });
            defaultStyles.Add(new StyleSaver { MapControllerType = typeof(Torsalin.Gis.Tile.MapController).FullName, Name = FlightPlanPointStyle, Style = flightPlanPointStyle });
            defaultStyles.Add(new StyleSaver { MapControllerType = typeof(Torsalin.Gis.Tile.MapController).FullName, Name = FlightPlanStyle, Style = flightPlanLineStyle });

            // Unlike the fire styles, the mobile object and event entries use object initializers
            // without "()"; both forms call the same parameterless constructor.
            defaultStyles.Add(new StyleSaver { MapControllerType = typeof(Torsalin.Gis.Tile.MapController).FullName, Name = MobObjStyle, Style = mobObjstyle });
            defaultStyles.Add(new StyleSaver { MapControllerType = typeof(Torsalin.Gis.Tile.MapController).FullName, Name = EventStyle, Style = eventstyle });

            defaultStyles.Add(new StyleSaver() { MapControllerType = typeof(Torsalin.Gis.Tile.MapController).FullName, Name = ProdFireStyle, Style = prodFireStyle });
            defaultStyles.Add(new StyleSaver() { MapControllerType = typeof(Torsalin.Gis.Tile.MapController).FullName, Name = LokFireStyle, Style = lokFireStyle });
            defaultStyles.Add(new StyleSaver() { MapControllerType = typeof(Torsalin.Gis.Tile.MapController).FullName, Name = LikFireStyle, Style = likFireStyle });
            defaultStyles.Add(new StyleSaver() { MapControllerType = typeof(Torsalin.Gis.Tile.MapController).FullName, Name = KchsFireStyle, Style = kchsFireStyle });

            // The four Nalet entries are added in a different order from their constants. Order
            // has no effect on lookups because each controller type and name pair appears only
            // once.
            defaultStyles.Add(new StyleSaver() { MapControllerType = typeof(Torsalin.Gis.Tile.MapController).FullName, Name = ProdNaletFireStyle, Style = prodFireNaletStyle });
            defaultStyles.Add(new StyleSaver() { MapControllerType = typeof(Torsalin.Gis.Tile.MapController).FullName, Name = LokNaletFireStyle, Style = lokFireNaletStyle });
            defaultStyles.Add(new StyleSaver() { MapControllerType = typeof(Torsalin.Gis.Tile.MapController).FullName, Name = KchsNaletFireStyle, Style = kchsFireNaletStyle });
            defaultStyles.Add(new StyleSaver() { MapControllerType = typeof(Torsalin.Gis.Tile.MapController).FullName, Name = LikNaletFireStyle, Style = likFireNaletStyle });

            // ISDM is the only polygon style here whose MapX counterpart, registered below, is
            // built from an empty literal.
            defaultStyles.Add(new StyleSaver { MapControllerType = typeof(Torsalin.Gis.Tile.MapController).FullName, Name = ISDMStyle, Style = isdmStyle });
            // The TrackStyle name gets mobObjLineStyle, the wide tomato line with selection
            // settings.
            defaultStyles.Add(new StyleSaver { MapControllerType = typeof(Torsalin.Gis.Tile.MapController).FullName, Name = TrackStyle, Style = mobObjLineStyle });
            defaultStyles.Add(new StyleSaver { MapControllerType = typeof(Torsalin.Gis.Tile.MapController).FullName, Name = FireForecastStyle, Style = forecast });
            defaultStyles.Add(new StyleSaver { MapControllerType = typeof(Torsalin.Gis.Tile.MapController).FullName, Name = AreaStyle, Style = areaStyle });

            defaultStyles.Add(new StyleSaver { MapControllerType = typeof(Torsalin.Gis.Tile.MapController).FullName, Name = BrasarioCameraStyle, Style = brasarioCameraStyle });
            defaultStyles.Add(new StyleSaver { MapControllerType = typeof(Torsalin.Gis.Tile.MapController).FullName, Name = BrasarioFireStyle, Style = brasarioFireStyle });
            defaultStyles.Add(new StyleSaver { MapControllerType = typeof(Torsalin.Gis.Tile.MapController).FullName, Name = BrasarioPdoStyle, Style = brasarioPdoStyle });

            defaultStyles.Add(new StyleSaver { MapControllerType = typeof(Torsalin.Gis.Tile.MapController).FullName, Name = AloStyle, Style = aloStyle });
            defaultStyles.Add(new StyleSaver { MapControllerType = typeof(Torsalin.Gis.Tile.MapController).FullName, Name = OkatokStyle, Style = okatokStyle });

            // Mark is registered only for the tile controller; the MapX section below has no
            // MarkStyle entry.
            defaultStyles.Add(new StyleSaver { MapControllerType = typeof(Torsalin.Gis.Tile.MapController).FullName, Name = MarkStyle, Style = markStyle });

            //Метеконтроллер

            StyleSet meteoStyle = new StyleSet();
            // The meteo style is built after the other registrations but goes into the same table,
            // so its place in the list does not affect lookups.
            meteoStyle.PointStyle.PointType = PointType.Image;
            meteoStyle.PointStyle.Bitmap = BitmapFromSource((BitmapSource)imageResolver.Resolve("meteo2.ico", 32));
            meteoStyle.Label.Enabled = true;
            meteoStyle.Label.AlignmentToObjectOffset = 25;
            // The additional label is a second text block with its own colors and a smaller offset
            // (5) than the main label (25), so both can be shown near the point without
            // overlapping.
            meteoStyle.AdditionalLabel.Enabled = true;
            meteoStyle.AdditionalLabel.BackColor = Color.LightGray;
            meteoStyle.AdditionalLabel.ForeColor = Color.Black;
            meteoStyle.AdditionalLabel.AlignmentToObjectOffset = 5;

            // Twenty-six tile defaults in total after this line: every name constant except
            // MobObjInGroup.
            defaultStyles.Add(new StyleSaver { MapControllerType = typeof(Torsalin.Gis.Tile.MapController).FullName, Name = MeteoStyle, Style = meteoStyle });

            #endregion




            #region Style by object

            #region Mobile objects (map x)

            // MapX defaults are plain strings, not StyleSet objects. This class never parses them:
            // GetStyle hands back the exact string, and whatever reads it must accept the leading
            // U+FEFF character that some of these literals carry and others lack.
            string mobObj = "\uFEFF" + @"<?xml version=""1.0"" encoding=""utf-8""?><SHashtable><dictionary><item><key>TextFontRotation</key><value>0</value></item><item><key>LineSupportsInterleave</key><value>False</value></item><item><key>SymbolFontBackColor</key><value>0</value></item><item><key>.SymbolFont.Strikethrough</key><value>False</value></item><item><key>RegionBorderWidth</key><value>1</value></item><item><key>SymbolVectorSize</key><value>14</value></item><item><key>.SymbolFont.Underline</key><value>False</value></item><item><key>SupportsBitmapSymbols</key><value>True</value></item><item><key>TextFontHalo</key><value>False</value></item><item><key>TextFontShadow</key><value>False</value></item><item><key>SymbolFontShadow</key><value>False</value></item><item><key>.SymbolFont.Bold</key><value>False</value></item><item><key>LineStyle</key><value>1</value></item><item><key>SymbolVectorColor</key><value>0</value></item><item><key>RegionTransparent</key><value>False</value></item><item><key>SymbolFontColor</key><value>0</value></item><item><key>.TextFont.Charset</key><value>204</value></item><item><key>MaxVectorSymbolCharacter</key><value>67</value></item><item><key>.SymbolFont.Name</key><value>Map Symbols</value></item><item><key>SymbolBitmapTransparent</key><value>True</value></item><item><key>MinVectorSymbolCharacter</key><value>32</value></item><item><key>LineColor</key><value>0</value></item><item><key>.SymbolFont.Charset</key><value>2</value></item><item><key>.TextFont.Weight</key><value>400</value></item><item><key>TextFontAllCaps</key><value>False</value></item><item><key>.TextFont.Size</key><value>9,75</value></item><item><key>TextFontColor</key><value>0</value></item><item><key>TextFontOpaque</key><value>False</value></item><item><key>RegionBackColor</key><value>16777215</value></item><item><key>.TextFont.Bold</key><value>False</value></item><item><key>SymbolFontOpaque</key><value>False</value></item><item><key>.SymbolFont.Weight</key><value>400</value></item><item><key>.SymbolFont.Size</key><value>24,75</value></item><item><key>SymbolBitmapSize</key><value>14</value></item><item><key>RegionBorderStyle</key><value>1</value></item><item><key>SymbolBitmapOverrideColor</key><value>False</value></item><item><key>TextFontBackColor</key><value>16777215</value></item><item><key>.TextFont.Italic</key><value>False</value></item><item><key>SymbolType</key><value>0</value></item><item><key>RegionColor</key><value>16777215</value></item><item><key>LineInterleaved</key><value>False</value></item><item><key>LineWidth</key><value>1</value></item><item><key>SymbolBitmapName</key><value /></item><item><key>.TextFont.Underline</key><value>False</value></item><item><key>LineStyleCount</key><value>119</value></item><item><key>RegionBorderColor</key><value>0</value></item><item><key>LineWidthUnit</key><value>0</value></item><item><key>SymbolBitmapColor</key><value>0</value></item><item><key>.TextFont.Name</key><value>Arial</value></item><item><key>RegionPattern</key><value>2</value></item><item><key>.TextFont.Strikethrough</key><value>False</value></item><item><key>SymbolFontRotation</key><value>0</value></item><item><key>SymbolCharacter</key><value>53</value></item><item><key>TextFontDblSpace</key><value>False</value></item><item><key>RegionBorderWidthUnit</key><value>0</value></item><item><key>SymbolFontHalo</key><value>False</value></item><item><key>.SymbolFont.Italic</key><value>False</value></item></dictionary></SHashtable>";

            // Keyed by the full name of Torsalin.Gis.MapX.MapController. A lookup with the tile
            // controller type never reaches these entries even when the style name is the same.
            defaultStyles.Add(new StyleSaver { MapControllerType = typeof(Torsalin.Gis.MapX.MapController).FullName, Name = MobObjStyle, Style = mobObj });

            #endregion
            #region Event point

            // For the event point the MapX value is a bare bitmap file name instead of an XML
            // block, so the consumer of GetStyle gets a different string format depending on the
            // style name.
            string eventStyleMapX = @"PIN1-32.BMP";

            defaultStyles.Add(new StyleSaver { MapControllerType = typeof(Torsalin.Gis.MapX.MapController).FullName, Name = EventStyle, Style = eventStyleMapX });

            #endregion

            #region ISDM

            string isdmStyleMapX = @"";

            defaultStyles.Add(new StyleSaver { MapControllerType = typeof(Torsalin.Gis.MapX.MapController).FullName, Name = ISDMStyle, Style = isdmStyleMapX });

            #endregion
            #region Mob objs line

            // Serialized block for the MapX track line, stored under TrackStyle like
            // mobObjLineStyle in the tile table.
            string mobObjLineStyleMapX = "\uFEFF" + @"<?xml version=""1.0"" encoding=""utf-8""?><SHashtable><dictionary><item><key>TextFontRotation</key><value>0</value></item><item><key>LineSupportsInterleave</key><value>False</value></item><item><key>SymbolFontBackColor</key><value>0</value></item><item><key>.SymbolFont.Strikethrough</key><value>False</value></item><item><key>RegionBorderWidth</key><value>1</value></item><item><key>SymbolVectorSize</key><value>14</value></item><item><key>.SymbolFont.Underline</key><value>False</value></item><item><key>SupportsBitmapSymbols</key><value>True</value></item><item><key>TextFontHalo</key><value>False</value></item><item><key>TextFontShadow</key><value>False</value></item><item><key>SymbolFontShadow</key><value>False</value></item><item><key>.SymbolFont.Bold</key><value>False</value></item><item><key>LineStyle</key><value>1</value></item><item><key>SymbolVectorColor</key><value>0</value></item><item><key>RegionTransparent</key><value>False</value></item><item><key>SymbolFontColor</key><value>16743504</value></item><item><key>.TextFont.Charset</key><value>204</value></item><item><key>MaxVectorSymbolCharacter</key><value>67</value></item><item><key>.SymbolFont.Name</key><value>Map Symbols</value></item><item><key>SymbolBitmapTransparent</key><value>True</value></item><item><key>MinVectorSymbolCharacter</key><value>32</value></item><item><key>LineColor</key><value>255</value></item><item><key>.SymbolFont.Charset</key><value>2</value></item><item><key>.TextFont.Weight</key><value>400</value></item><item><key>TextFontAllCaps</key><value>False</value></item><item><key>.TextFont.Size</key><value>9,75</value></item><item><key>TextFontColor</key><value>0</value></item><item><key>TextFontOpaque</key><value>False</value></item><item><key>RegionBackColor</key><value>16777215</value></item><item><key>.TextFont.Bold</key><value>False</value></item><item><key>SymbolFontOpaque</key><value>False</value></item><item><key>.SymbolFont.Weight</key><value>400</value></item><item><key>.SymbolFont.Size</key><value>9,75</value></item><item><key>SymbolBitmapSize</key><value>14</value></item><item><key>RegionBorderStyle</key><value>1</value></item><item><key>SymbolBitmapOverrideColor</key><value>False</value></item><item><key>TextFontBackColor</key><value>16777215</value></item><item><key>.TextFont.Italic</key><value>False</value></item><item><key>SymbolType</key><value>0</value></item><item><key>RegionColor</key><value>16777215</value></item><item><key>LineInterleaved</key><value>False</value></item><item><key>LineWidth</key><value>5</value></item><item><key>SymbolBitmapName</key><value /></item><item><key>.TextFont.Underline</key><value>False</value></item><item><key>LineStyleCount</key><value>119</value></item><item><key>RegionBorderColor</key><value>0</value></item><item><key>LineWidthUnit</key><value>0</value></item><item><key>SymbolBitmapColor</key><value>0</value></item><item><key>.TextFont.Name</key><value>Arial</value></item><item><key>RegionPattern</key><value>2</value></item><item><key>.TextFont.Strikethrough</key><value>False</value></item><item><key>SymbolFontRotation</key><value>0</value></item><item><key>SymbolCharacter</key><value>35</value></item><item><key>TextFontDblSpace</key><value>False</value></item><item><key>RegionBorderWidthUnit</key><value>0</value></item><item><key>SymbolFontHalo</key><value>False</value></item><item><key>.SymbolFont.Italic</key><value>False</value></item></dictionary></SHashtable>";

            defaultStyles.Add(new StyleSaver { MapControllerType = typeof(Torsalin.Gis.MapX.MapController).FullName, Name = TrackStyle, Style = mobObjLineStyleMapX });
            #endregion

            #region Prod fire

            // All eight fire names get MapX entries built from the same literal, so GetStyle finds
            // a default for each of them and does not reach the "style not found" error.
            defaultStyles.Add(new StyleSaver() { MapControllerType = typeof(Torsalin.Gis.MapX.MapController).FullName, Name = ProdFireStyle, Style = "" });

            #endregion
            #region Lik fire

            defaultStyles.Add(new StyleSaver() { MapControllerType = typeof(Torsalin.Gis.MapX.MapController).FullName, Name = LikFireStyle, Style = "" });

            #endregion
            #region Kchs fire

            defaultStyles.Add(new StyleSaver() { MapControllerType = typeof(Torsalin.Gis.MapX.MapController).FullName, Name = KchsFireStyle, Style = "" });

            #endregion
            #region Lok fire

            defaultStyles.Add(new StyleSaver() { MapControllerType = typeof(Torsalin.Gis.MapX.MapController).FullName, Name = LokFireStyle, Style = "" });

            #endregion

            #region Prod fire naled

            defaultStyles.Add(new StyleSaver() { MapControllerType = typeof(Torsalin.Gis.MapX.MapController).FullName, Name = ProdNaletFireStyle, Style = "" });

            #endregion
            #region Lok fire naled

            defaultStyles.Add(new StyleSaver() { MapControllerType = typeof(Torsalin.Gis.MapX.MapController).FullName, Name = LokNaletFireStyle, Style = "" });

            #endregion
            #region Kchs fire naled

            defaultStyles.Add(new StyleSaver() { MapControllerType = typeof(Torsalin.Gis.MapX.MapController).FullName, Name = KchsNaletFireStyle, Style = "" });

            #endregion
            #region Lik fire naled

            defaultStyles.Add(new StyleSaver() { MapControllerType = typeof(Torsalin.Gis.MapX.MapController).FullName, Name = LikNaletFireStyle, Style = "" });

            #endregion

            #region Gps course


            // The GPS course block is written inline and, unlike the mobile object block, has no
            // U+FEFF prefix; the class stores both forms exactly as written.
            defaultStyles.Add(new StyleSaver() { MapControllerType = typeof(Torsalin.Gis.MapX.MapController).FullName, Name = GpsCourseStyle, Style = @"<?xml version=""1.0"" encoding=""utf-8""?><SHashtable><dictionary><item><key>TextFontRotation</key><value>0</value></item><item><key>LineSupportsInterleave</key><value>False</value></item><item><key>SymbolFontBackColor</key><value>16777215</value></item><item><key>.SymbolFont.Strikethrough</key><value>False</value></item><item><key>RegionBorderWidth</key><value>1</value></item><item><key>SymbolVectorSize</key><value>14</value></item><item><key>.SymbolFont.Underline</key><value>False</value></item><item><key>SupportsBitmapSymbols</key><value>True</value></item><item><key>TextFontHalo</key><value>False</value></item><item><key>TextFontShadow</key><value>False</value></item><item><key>SymbolFontShadow</key><value>False</value></item><item><key>.SymbolFont.Bold</key><value>False</value></item><item><key>LineStyle</key><value>54</value></item><item><key>SymbolVectorColor</key><value>0</value></item><item><key>RegionTransparent</key><value>True</value></item><item><key>SymbolFontColor</key><value>12582912</value></item><item><key>.TextFont.Charset</key><value>204</value></item><item><key>MaxVectorSymbolCharacter</key><value>67</value></item><item><key>.SymbolFont.Name</key><value>Map Symbols</value></item><item><key>SymbolBitmapTransparent</key><value>True</value></item><item><key>MinVectorSymbolCharacter</key><value>32</value></item><item><key>LineColor</key><value>12619776</value></item><item><key>.SymbolFont.Charset</key><value>2</value></item><item><key>.TextFont.Weight</key><value>400</value></item><item><key>TextFontAllCaps</key><value>False</value></item><item><key>.TextFont.Size</key><value>9,75</value></item><item><key>TextFontColor</key><value>0</value></item><item><key>TextFontOpaque</key><value>False</value></item><item><key>RegionBackColor</key><value>16777215</value></item><item><key>.TextFont.Bold</key><value>False</value></item><item><key>SymbolFontOpaque</key><value>False</value></item><item><key>.SymbolFont.Weight</key><value>400</value></item><item><key>.SymbolFont.Size</key><value>12</value></item><item><key>SymbolBitmapSize</key><value>14</value></item><item><key>RegionBorderStyle</key><value>1</value></item><item><key>SymbolBitmapOverrideColor</key><value>False</value></item><item><key>TextFontBackColor</key><value>16777215</value></item><item><key>.TextFont.Italic</key><value>False</value></item><item><key>SymbolType</key><value>0</value></item><item><key>RegionColor</key><value>13684991</value></item><item><key>LineInterleaved</key><value>False</value></item><item><key>LineWidth</key><value>2</value></item><item><key>SymbolBitmapName</key><value /></item><item><key>.TextFont.Underline</key><value>False</value></item><item><key>LineStyleCount</key><value>119</value></item><item><key>RegionBorderColor</key><value>255</value></item><item><key>LineWidthUnit</key><value>0</value></item><item><key>SymbolBitmapColor</key><value>0</value></item><item><key>.TextFont.Name</key><value>Arial</value></item><item><key>RegionPattern</key><value>16</value></item><item><key>.TextFont.Strikethrough</key><value>False</value></item><item><key>SymbolFontRotation</key><value>0</value></item><item><key>SymbolCharacter</key><value>34</value></item><item><key>TextFontDblSpace</key><value>False</value></item><item><key>RegionBorderWidthUnit</key><value>0</value></item><item><key>SymbolFontHalo</key><value>True</value></item><item><key>.SymbolFont.Italic</key><value>False</value></item></dictionary></SHashtable>" });
            #endregion

            #region Fire forecast

            // MapX counterpart of the tile fire forecast style, also without the U+FEFF prefix.
            string fireForecast = @"<?xml version=""1.0"" encoding=""utf-8""?><SHashtable><dictionary><item><key>.TextFont.Weight</key><value>400</value></item><item><key>SymbolType</key><value>0</value></item><item><key>SymbolFontBackColor</key><value>16777215</value></item><item><key>.SymbolFont.Strikethrough</key><value>False</value></item><item><key>RegionBorderWidth</key><value>1</value></item><item><key>TextFontRotation</key><value>0</value></item><item><key>.SymbolFont.Underline</key><value>False</value></item><item><key>SymbolBitmapName</key><value /></item><item><key>SupportsBitmapSymbols</key><value>True</value></item><item><key>TextFontHalo</key><value>False</value></item><item><key>TextFontShadow</key><value>False</value></item><item><key>SymbolFontShadow</key><value>False</value></item><item><key>LineStyle</key><value>1</value></item><item><key>RegionTransparent</key><value>True</value></item><item><key>SymbolFontColor</key><value>0</value></item><item><key>.TextFont.Charset</key><value>204</value></item><item><key>LineSupportsInterleave</key><value>False</value></item><item><key>.SymbolFont.Name</key><value>Map Symbols</value></item><item><key>LineStyleCount</key><value>119</value></item><item><key>SymbolVectorSize</key><value>14</value></item><item><key>RegionBorderStyle</key><value>1</value></item><item><key>LineWidth</key><value>1</value></item><item><key>TextFontAllCaps</key><value>False</value></item><item><key>SymbolVectorColor</key><value>0</value></item><item><key>.TextFont.Size</key><value>9,75</value></item><item><key>TextFontColor</key><value>0</value></item><item><key>MinVectorSymbolCharacter</key><value>32</value></item><item><key>LineWidthUnit</key><value>0</value></item><item><key>TextFontOpaque</key><value>False</value></item><item><key>RegionBackColor</key><value>16777215</value></item><item><key>.TextFont.Bold</key><value>False</value></item><item><key>SymbolFontRotation</key><value>0</value></item><item><key>.SymbolFont.Weight</key><value>400</value></item><item><key>.SymbolFont.Size</key><value>14,25</value></item><item><key>MaxVectorSymbolCharacter</key><value>67</value></item><item><key>SymbolBitmapColor</key><value>0</value></item><item><key>TextFontDblSpace</key><value>False</value></item><item><key>RegionPattern</key><value>49</value></item><item><key>TextFontBackColor</key><value>16777215</value></item><item><key>.TextFont.Italic</key><value>False</value></item><item><key>SymbolFontOpaque</key><value>False</value></item><item><key>RegionColor</key><value>38368</value></item><item><key>LineInterleaved</key><value>False</value></item><item><key>SymbolCharacter</key><value>55</value></item><item><key>.TextFont.Underline</key><value>False</value></item><item><key>SymbolBitmapOverrideColor</key><value>False</value></item><item><key>RegionBorderColor</key><value>32960</value></item><item><key>SymbolBitmapTransparent</key><value>True</value></item><item><key>SymbolBitmapSize</key><value>14</value></item><item><key>.TextFont.Name</key><value>Arial</value></item><item><key>LineColor</key><value>0</value></item><item><key>.TextFont.Strikethrough</key><value>False</value></item><item><key>.SymbolFont.Charset</key><value>2</value></item><item><key>.SymbolFont.Bold</key><value>False</value></item><item><key>RegionBorderWidthUnit</key><value>0</value></item><item><key>SymbolFontHalo</key><value>False</value></item><item><key>.SymbolFont.Italic</key><value>False</value></item></dictionary></SHashtable>";

            defaultStyles.Add(new StyleSaver { MapControllerType = typeof(Torsalin.Gis.MapX.MapController).FullName, Name = FireForecastStyle, Style = fireForecast });

            #endregion
            #region Brasario
            #region Brasario fire

            // The five MapX strings for the Brasario group, Alo and Okatok share one layout. Each
            // carries its own symbol bitmap name, so a change to a shared setting must be repeated
            // in all five.
            string brasarioFire = "\uFEFF" + @"<?xml version=""1.0"" encoding=""utf-8""?><SHashtable><dictionary><item><key>.TextFont.Weight</key><value>400</value></item><item><key>SymbolType</key><value>1</value></item><item><key>SymbolFontBackColor</key><value>16777215</value></item><item><key>.SymbolFont.Strikethrough</key><value>False</value></item><item><key>RegionBorderWidth</key><value>1</value></item><item><key>TextFontRotation</key><value>0</value></item><item><key>.SymbolFont.Underline</key><value>False</value></item><item><key>SymbolBitmapName</key><value>brasario.BMP</value></item><item><key>SupportsBitmapSymbols</key><value>True</value></item><item><key>TextFontHalo</key><value>False</value></item><item><key>TextFontShadow</key><value>False</value></item><item><key>SymbolFontShadow</key><value>False</value></item><item><key>LineStyle</key><value>1</value></item><item><key>RegionTransparent</key><value>False</value></item><item><key>SymbolFontColor</key><value>0</value></item><item><key>.TextFont.Charset</key><value>204</value></item><item><key>LineSupportsInterleave</key><value>False</value></item><item><key>.SymbolFont.Name</key><value>Map Symbols</value></item><item><key>LineStyleCount</key><value>119</value></item><item><key>SymbolVectorSize</key><value>14</value></item><item><key>RegionBorderStyle</key><value>1</value></item><item><key>LineWidth</key><value>1</value></item><item><key>TextFontAllCaps</key><value>False</value></item><item><key>SymbolVectorColor</key><value>0</value></item><item><key>.TextFont.Size</key><value>9,75</value></item><item><key>TextFontColor</key><value>0</value></item><item><key>MinVectorSymbolCharacter</key><value>32</value></item><item><key>LineWidthUnit</key><value>0</value></item><item><key>TextFontOpaque</key><value>False</value></item><item><key>RegionBackColor</key><value>16777215</value></item><item><key>.TextFont.Bold</key><value>False</value></item><item><key>SymbolFontRotation</key><value>0</value></item><item><key>.SymbolFont.Weight</key><value>400</value></item><item><key>.SymbolFont.Size</key><value>14,25</value></item><item><key>MaxVectorSymbolCharacter</key><value>67</value></item><item><key>SymbolBitmapColor</key><value>0</value></item><item><key>TextFontDblSpace</key><value>False</value></item><item><key>RegionPattern</key><value>2</value></item><item><key>TextFontBackColor</key><value>16777215</value></item><item><key>.TextFont.Italic</key><value>False</value></item><item><key>SymbolFontOpaque</key><value>False</value></item><item><key>RegionColor</key><value>16777215</value></item><item><key>LineInterleaved</key><value>False</value></item><item><key>SymbolCharacter</key><value>55</value></item><item><key>.TextFont.Underline</key><value>False</value></item><item><key>SymbolBitmapOverrideColor</key><value>False</value></item><item><key>RegionBorderColor</key><value>0</value></item><item><key>SymbolBitmapTransparent</key><value>True</value></item><item><key>SymbolBitmapSize</key><value>25</value></item><item><key>.TextFont.Name</key><value>Arial</value></item><item><key>LineColor</key><value>0</value></item><item><key>.TextFont.Strikethrough</key><value>False</value></item><item><key>.SymbolFont.Charset</key><value>2</value></item><item><key>.SymbolFont.Bold</key><value>False</value></item><item><key>RegionBorderWidthUnit</key><value>0</value></item><item><key>SymbolFontHalo</key><value>False</value></item><item><key>.SymbolFont.Italic</key><value>False</value></item></dictionary></SHashtable>";

            // Registered under the same BrasarioFireStyle name as the tile StyleSet; the
            // controller type is what separates the two entries.
            defaultStyles.Add(new StyleSaver { MapControllerType = typeof(Torsalin.Gis.MapX.MapController).FullName, Name = BrasarioFireStyle, Style = brasarioFire });

            #endregion

            #region Brasario Camera

            string brasarioCamera = "\uFEFF" + @"<?xml version=""1.0"" encoding=""utf-8""?><SHashtable><dictionary><item><key>.TextFont.Weight</key><value>400</value></item><item><key>SymbolType</key><value>1</value></item><item><key>SymbolFontBackColor</key><value>16777215</value></item><item><key>.SymbolFont.Strikethrough</key><value>False</value></item><item><key>RegionBorderWidth</key><value>1</value></item><item><key>TextFontRotation</key><value>0</value></item><item><key>.SymbolFont.Underline</key><value>False</value></item><item><key>SymbolBitmapName</key><value>camera.BMP</value></item><item><key>SupportsBitmapSymbols</key><value>True</value></item><item><key>TextFontHalo</key><value>False</value></item><item><key>TextFontShadow</key><value>False</value></item><item><key>SymbolFontShadow</key><value>False</value></item><item><key>LineStyle</key><value>1</value></item><item><key>RegionTransparent</key><value>False</value></item><item><key>SymbolFontColor</key><value>0</value></item><item><key>.TextFont.Charset</key><value>204</value></item><item><key>LineSupportsInterleave</key><value>False</value></item><item><key>.SymbolFont.Name</key><value>Map Symbols</value></item><item><key>LineStyleCount</key><value>119</value></item><item><key>SymbolVectorSize</key><value>14</value></item><item><key>RegionBorderStyle</key><value>1</value></item><item><key>LineWidth</key><value>1</value></item><item><key>TextFontAllCaps</key><value>False</value></item><item><key>SymbolVectorColor</key><value>0</value></item><item><key>.TextFont.Size</key><value>9,75</value></item><item><key>TextFontColor</key><value>0</value></item><item><key>MinVectorSymbolCharacter</key><value>32</value></item><item><key>LineWidthUnit</key><value>0</value></item><item><key>TextFontOpaque</key><value>False</value></item><item><key>RegionBackColor</key><value>16777215</value></item><item><key>.TextFont.Bold</key><value>False</value></item><item><key>SymbolFontRotation</key><value>0</value></item><item><key>.SymbolFont.Weight</key><value>400</value></item><item><key>.SymbolFont.Size</key><value>14,25</value></item><item><key>MaxVectorSymbolCharacter</key><value>67</value></item><item><key>SymbolBitmapColor</key><value>0</value></item><item><key>TextFontDblSpace</key><value>False</value></item><item><key>RegionPattern</key><value>2</value></item><item><key>TextFontBackColor</key><value>16777215</value></item><item><key>.TextFont.Italic</key><value>False</value></item><item><key>SymbolFontOpaque</key><value>False</value></item><item><key>RegionColor</key><value>16777215</value></item><item><key>LineInterleaved</key><value>False</value></item><item><key>SymbolCharacter</key><value>55</value></item><item><key>.TextFont.Underline</key><value>False</value></item><item><key>SymbolBitmapOverrideColor</key><value>False</value></item><item><key>RegionBorderColor</key><value>0</value></item><item><key>SymbolBitmapTransparent</key><value>True</value></item><item><key>SymbolBitmapSize</key><value>25</value></item><item><key>.TextFont.Name</key><value>Arial</value></item><item><key>LineColor</key><value>0</value></item><item><key>.TextFont.Strikethrough</key><value>False</value></item><item><key>.SymbolFont.Charset</key><value>2</value></item><item><key>.SymbolFont.Bold</key><value>False</value></item><item><key>RegionBorderWidthUnit</key><value>0</value></item><item><key>SymbolFontHalo</key><value>False</value></item><item><key>.SymbolFont.Italic</key><value>False</value></item></dictionary></SHashtable>";

            // MapX entry for BrasarioCameraStyle; it shares the layout of the Brasario fire block.
            defaultStyles.Add(new StyleSaver { MapControllerType = typeof(Torsalin.Gis.MapX.MapController).FullName, Name = BrasarioCameraStyle, Style = brasarioCamera });

            #endregion

            #region Brasario Pdo

            string brasarioPdo = "\uFEFF" + @"<?xml version=""1.0"" encoding=""utf-8""?><SHashtable><dictionary><item><key>.TextFont.Weight</key><value>400</value></item><item><key>SymbolType</key><value>1</value></item><item><key>SymbolFontBackColor</key><value>16777215</value></item><item><key>.SymbolFont.Strikethrough</key><value>False</value></item><item><key>RegionBorderWidth</key><value>1</value></item><item><key>TextFontRotation</key><value>0</value></item><item><key>.SymbolFont.Underline</key><value>False</value></item><item><key>SymbolBitmapName</key><value>flag_red32.BMP</value></item><item><key>SupportsBitmapSymbols</key><value>True</value></item><item><key>TextFontHalo</key><value>False</value></item><item><key>TextFontShadow</key><value>False</value></item><item><key>SymbolFontShadow</key><value>False</value></item><item><key>LineStyle</key><value>1</value></item><item><key>RegionTransparent</key><value>False</value></item><item><key>SymbolFontColor</key><value>0</value></item><item><key>.TextFont.Charset</key><value>204</value></item><item><key>LineSupportsInterleave</key><value>False</value></item><item><key>.SymbolFont.Name</key><value>Map Symbols</value></item><item><key>LineStyleCount</key><value>119</value></item><item><key>SymbolVectorSize</key><value>14</value></item><item><key>RegionBorderStyle</key><value>1</value></item><item><key>LineWidth</key><value>1</value></item><item><key>TextFontAllCaps</key><value>False</value></item><item><key>SymbolVectorColor</key><value>0</value></item><item><key>.TextFont.Size</key><value>9,75</value></item><item><key>TextFontColor</key><value>0</value></item><item><key>MinVectorSymbolCharacter</key><value>32</value></item><item><key>LineWidthUnit</key><value>0</value></item><item><key>TextFontOpaque</key><value>False</value></item><item><key>RegionBackColor</key><value>16777215</value></item><item><key>.TextFont.Bold</key><value>False</value></item><item><key>SymbolFontRotation</key><value>0</value></item><item><key>.SymbolFont.Weight</key><value>400</value></item><item><key>.SymbolFont.Size</key><value>14,25</value></item><item><key>MaxVectorSymbolCharacter</key><value>67</value></item><item><key>SymbolBitmapColor</key><value>0</value></item><item><key>TextFontDblSpace</key><value>False</value></item><item><key>RegionPattern</key><value>2</value></item><item><key>TextFontBackColor</key><value>16777215</value></item><item><key>.TextFont.Italic</key><value>False</value></item><item><key>SymbolFontOpaque</key><value>False</value></item><item><key>RegionColor</key><value>16777215</value></item><item><key>LineInterleaved</key><value>False</value></item><item><key>SymbolCharacter</key><value>55</value></item><item><key>.TextFont.Underline</key><value>False</value></item><item><key>SymbolBitmapOverrideColor</key><value>False</value></item><item><key>RegionBorderColor</key><value>0</value></item><item><key>SymbolBitmapTransparent</key><value>True</value></item><item><key>SymbolBitmapSize</key><value>25</value></item><item><key>.TextFont.Name</key><value>Arial</value></item><item><key>LineColor</key><value>0</value></item><item><key>.TextFont.Strikethrough</key><value>False</value></item><item><key>.SymbolFont.Charset</key><value>2</value></item><item><key>.SymbolFont.Bold</key><value>False</value></item><item><key>RegionBorderWidthUnit</key><value>0</value></item><item><key>SymbolFontHalo</key><value>False</value></item><item><key>.SymbolFont.Italic</key><value>False</value></item></dictionary></SHashtable>";

            // MapX entry for BrasarioPdoStyle; it shares the layout of the Brasario fire block.
            defaultStyles.Add(new StyleSaver { MapControllerType = typeof(Torsalin.Gis.MapX.MapController).FullName, Name = BrasarioPdoStyle, Style = brasarioPdo });

            #endregion

            #region Brasario alo

            string aloStyleMapX = "\uFEFF" + @"<?xml version=""1.0"" encoding=""utf-8""?><SHashtable><dictionary><item><key>.TextFont.Weight</key><value>400</value></item><item><key>SymbolType</key><value>1</value></item><item><key>SymbolFontBackColor</key><value>16777215</value></item><item><key>.SymbolFont.Strikethrough</key><value>False</value></item><item><key>RegionBorderWidth</key><value>1</value></item><item><key>TextFontRotation</key><value>0</value></item><item><key>.SymbolFont.Underline</key><value>False</value></item><item><key>SymbolBitmapName</key><value>PIN6-32.BMP</value></item><item><key>SupportsBitmapSymbols</key><value>True</value></item><item><key>TextFontHalo</key><value>False</value></item><item><key>TextFontShadow</key><value>False</value></item><item><key>SymbolFontShadow</key><value>False</value></item><item><key>LineStyle</key><value>1</value></item><item><key>RegionTransparent</key><value>False</value></item><item><key>SymbolFontColor</key><value>0</value></item><item><key>.TextFont.Charset</key><value>204</value></item><item><key>LineSupportsInterleave</key><value>False</value></item><item><key>.SymbolFont.Name</key><value>Map Symbols</value></item><item><key>LineStyleCount</key><value>119</value></item><item><key>SymbolVectorSize</key><value>14</value></item><item><key>RegionBorderStyle</key><value>1</value></item><item><key>LineWidth</key><value>1</value></item><item><key>TextFontAllCaps</key><value>False</value></item><item><key>SymbolVectorColor</key><value>0</value></item><item><key>.TextFont.Size</key><value>9,75</value></item><item><key>TextFontColor</key><value>0</value></item><item><key>MinVectorSymbolCharacter</key><value>32</value></item><item><key>LineWidthUnit</key><value>0</value></item><item><key>TextFontOpaque</key><value>False</value></item><item><key>RegionBackColor</key><value>16777215</value></item><item><key>.TextFont.Bold</key><value>False</value></item><item><key>SymbolFontRotation</key><value>0</value></item><item><key>.SymbolFont.Weight</key><value>400</value></item><item><key>.SymbolFont.Size</key><value>14,25</value></item><item><key>MaxVectorSymbolCharacter</key><value>67</value></item><item><key>SymbolBitmapColor</key><value>0</value></item><item><key>TextFontDblSpace</key><value>False</value></item><item><key>RegionPattern</key><value>2</value></item><item><key>TextFontBackColor</key><value>16777215</value></item><item><key>.TextFont.Italic</key><value>False</value></item><item><key>SymbolFontOpaque</key><value>False</value></item><item><key>RegionColor</key><value>16777215</value></item><item><key>LineInterleaved</key><value>False</value></item><item><key>SymbolCharacter</key><value>55</value></item><item><key>.TextFont.Underline</key><value>False</value></item><item><key>SymbolBitmapOverrideColor</key><value>False</value></item><item><key>RegionBorderColor</key><value>0</value></item><item><key>SymbolBitmapTransparent</key><value>True</value></item><item><key>SymbolBitmapSize</key><value>25</value></item><item><key>.TextFont.Name</key><value>Arial</value></item><item><key>LineColor</key><value>0</value></item><item><key>.TextFont.Strikethrough</key><value>False</value></item><item><key>.SymbolFont.Charset</key><value>2</value></item><item><key>.SymbolFont.Bold</key><value>False</value></item><item><key>RegionBorderWidthUnit</key><value>0</value></item><item><key>SymbolFontHalo</key><value>False</value></item><item><key>.SymbolFont.Italic</key><value>False</value></item></dictionary></SHashtable>";

            // MapX entry for AloStyle; it shares the layout of the Brasario fire block.
            defaultStyles.Add(new StyleSaver { MapControllerType = typeof(Torsalin.Gis.MapX.MapController).FullName, Name = AloStyle, Style = aloStyleMapX });

            #endregion

            #region Brasario okatok

            string okatokStyleMapX = "\uFEFF" + @"<?xml version=""1.0"" encoding=""utf-8""?><SHashtable><dictionary><item><key>.TextFont.Weight</key><value>400</value></item><item><key>SymbolType</key><value>1</value></item><item><key>SymbolFontBackColor</key><value>16777215</value></item><item><key>.SymbolFont.Strikethrough</key><value>False</value></item><item><key>RegionBorderWidth</key><value>1</value></item><item><key>TextFontRotation</key><value>0</value></item><item><key>.SymbolFont.Underline</key><value>False</value></item><item><key>SymbolBitmapName</key><value>PIN5-32.BMP</value></item><item><key>SupportsBitmapSymbols</key><value>True</value></item><item><key>TextFontHalo</key><value>False</value></item><item><key>TextFontShadow</key><value>False</value></item><item><key>SymbolFontShadow</key><value>False</value></item><item><key>LineStyle</key><value>1</value></item><item><key>RegionTransparent</key><value>False</value></item><item><key>SymbolFontColor</key><value>0</value></item><item><key>.TextFont.Charset</key><value>204</value></item><item><key>LineSupportsInterleave</key><value>False</value></item><item><key>.SymbolFont.Name</key><value>Map Symbols</value></item><item><key>LineStyleCount</key><value>119</value></item><item><key>SymbolVectorSize</key><value>14</value></item><item><key>RegionBorderStyle</key><value>1</value></item><item><key>LineWidth</key><value>1</value></item><item><key>TextFontAllCaps</key><value>False</value></item><item><key>SymbolVectorColor</key><value>0</value></item><item><key>.TextFont.Size</key><value>9,75</value></item><item><key>TextFontColor</key><value>0</value></item><item><key>MinVectorSymbolCharacter</key><value>32</value></item><item><key>LineWidthUnit</key><value>0</value></item><item><key>TextFontOpaque</key><value>False</value></item><item><key>RegionBackColor</key><value>16777215</value></item><item><key>.TextFont.Bold</key><value>False</value></item><item><key>SymbolFontRotation</key><value>0</value></item><item><key>.SymbolFont.Weight</key><value>400</value></item><item><key>.SymbolFont.Size</key><value>14,25</value></item><item><key>MaxVectorSymbolCharacter</key><value>67</value></item><item><key>SymbolBitmapColor</key><value>0</value></item><item><key>TextFontDblSpace</key><value>False</value></item><item><key>RegionPattern</key><value>2</value></item><item><key>TextFontBackColor</key><value>16777215</value></item><item><key>.TextFont.Italic</key><value>False</value></item><item><key>SymbolFontOpaque</key><value>False</value></item><item><key>RegionColor</key><value>16777215</value></item><item><key>LineInterleaved</key><value>False</value></item><item><key>SymbolCharacter</key><value>55</value></item><item><key>.TextFont.Underline</key><value>False</value></item><item><key>SymbolBitmapOverrideColor</key><value>False</value></item><item><key>RegionBorderColor</key><value>0</value></item><item><key>SymbolBitmapTransparent</key><value>True</value></item><item><key>SymbolBitmapSize</key><value>25</value></item><item><key>.TextFont.Name</key><value>Arial</value></item><item><key>LineColor</key><value>0</value></item><item><key>.TextFont.Strikethrough</key><value>False</value></item><item><key>.SymbolFont.Charset</key><value>2</value></item><item><key>.SymbolFont.Bold</key><value>False</value></item><item><key>RegionBorderWidthUnit</key><value>0</value></item><item><key>SymbolFontHalo</key><value>False</value></item><item><key>.SymbolFont.Italic</key><value>False</value></item></dictionary></SHashtable>";

            // MapX entry for OkatokStyle; it shares the layout of the Brasario fire block.
            defaultStyles.Add(new StyleSaver { MapControllerType = typeof(Torsalin.Gis.MapX.MapController).FullName, Name = OkatokStyle, Style = okatokStyleMapX });

            #endregion

            #endregion

            #region Mechanic (map x)

            // Stored under AreaStyle, the MapX counterpart of the green tile area polygon.
            string mechanic = @"<?xml version=""1.0"" encoding=""utf-8""?><SHashtable><dictionary><item><key>.TextFont.Weight</key><value>400</value></item><item><key>SymbolType</key><value>0</value></item><item><key>SymbolFontBackColor</key><value>16777215</value></item><item><key>.SymbolFont.Strikethrough</key><value>False</value></item><item><key>RegionBorderWidth</key><value>1</value></item><item><key>TextFontRotation</key><value>0</value></item><item><key>.SymbolFont.Underline</key><value>False</value></item><item><key>SymbolBitmapName</key><value /></item><item><key>SupportsBitmapSymbols</key><value>True</value></item><item><key>TextFontHalo</key><value>True</value></item><item><key>TextFontShadow</key><value>False</value></item><item><key>SymbolFontShadow</key><value>False</value></item><item><key>LineStyle</key><value>1</value></item><item><key>RegionTransparent</key><value>True</value></item><item><key>SymbolFontColor</key><value>0</value></item><item><key>.TextFont.Charset</key><value>204</value></item><item><key>LineSupportsInterleave</key><value>False</value></item><item><key>.SymbolFont.Name</key><value>Map Symbols</value></item><item><key>LineStyleCount</key><value>119</value></item><item><key>SymbolVectorSize</key><value>14</value></item><item><key>RegionBorderStyle</key><value>1</value></item><item><key>LineWidth</key><value>1</value></item><item><key>TextFontAllCaps</key><value>False</value></item><item><key>SymbolVectorColor</key><value>0</value></item><item><key>.TextFont.Size</key><value>24</value></item><item><key>TextFontColor</key><value>14694400</value></item><item><key>MinVectorSymbolCharacter</key><value>32</value></item><item><key>LineWidthUnit</key><value>0</value></item><item><key>TextFontOpaque</key><value>False</value></item><item><key>RegionBackColor</key><value>16777215</value></item><item><key>.TextFont.Bold</key><value>False</value></item><item><key>SymbolFontRotation</key><value>0</value></item><item><key>.SymbolFont.Weight</key><value>400</value></item><item><key>.SymbolFont.Size</key><value>14,25</value></item><item><key>MaxVectorSymbolCharacter</key><value>67</value></item><item><key>SymbolBitmapColor</key><value>0</value></item><item><key>TextFontDblSpace</key><value>False</value></item><item><key>RegionPattern</key><value>16</value></item><item><key>TextFontBackColor</key><value>16777215</value></item><item><key>.TextFont.Italic</key><value>False</value></item><item><key>SymbolFontOpaque</key><value>False</value></item><item><key>RegionColor</key><value>65535</value></item><item><key>LineInterleaved</key><value>False</value></item><item><key>SymbolCharacter</key><value>55</value></item><item><key>.TextFont.Underline</key><value>False</value></item><item><key>SymbolBitmapOverrideColor</key><value>False</value></item><item><key>RegionBorderColor</key><value>27552</value></item><item><key>SymbolBitmapTransparent</key><value>True</value></item><item><key>SymbolBitmapSize</key><value>14</value></item><item><key>.TextFont.Name</key><value>Arial</value></item><item><key>LineColor</key><value>0</value></item><item><key>.TextFont.Strikethrough</key><value>False</value></item><item><key>.SymbolFont.Charset</key><value>2</value></item><item><key>.SymbolFont.Bold</key><value>False</value></item><item><key>RegionBorderWidthUnit</key><value>0</value></item><item><key>SymbolFontHalo</key><value>False</value></item><item><key>.SymbolFont.Italic</key><value>False</value></item></dictionary></SHashtable>";

            defaultStyles.Add(new StyleSaver { MapControllerType = typeof(Torsalin.Gis.MapX.MapController).FullName, Name = AreaStyle, Style = mechanic });

            #endregion
            #region Группа ТС

            // MobObjInGroup is registered only here, so a tile-controller lookup for this name
            // ends in the "style not found" error. There are 21 MapX defaults in total.
            defaultStyles.Add(new StyleSaver { MapControllerType = typeof(Torsalin.Gis.MapX.MapController).FullName, Name = MobObjInGroup, Style = "" });
            #endregion

            #endregion
        }

        #region IGisStyleManager impl

        public object GetStyle(Type t, string id = null, params object[] extParams)
        {
            return null;
        }

        public void LoadStyles()
        {
            
        }

        public void SaveStyles()
        {
           
        }

        /// <summary>
        /// Добавляет стиль
        /// </summary>
        /// <param name="st">Стиль</param>
        private void AddStyle(StyleSaver st)
        {

            // Replaces any earlier override with the same key and then appends st. The key is
            // controller type plus name, narrowed by ObjectId when st has one. At most one old
            // entry is removed, which is enough because this method is the only place in the class
            // that adds to loadedStyles.
            StyleSaver s;


            // An empty ObjectId is treated like null here, so an override added with objId ""
            // becomes a general, non-object override.
            if (!string.IsNullOrEmpty(st.ObjectId))
            {
                // Object-specific match: an entry is replaced only if it has the same controller
                // type, the same name and the same non-null ObjectId. Example: adding
                // ("ProdFireStyle", "7") replaces an earlier ("ProdFireStyle", "7") but leaves
                // ("ProdFireStyle", "8") and ("ProdFireStyle", null) in place.
                s = loadedStyles.FirstOrDefault(x => x.MapControllerType == st.MapControllerType && x.ObjectId != null
                                           && x.ObjectId == st.ObjectId && x.Name == st.Name);
            }
            else
            {
                // General match: ObjectId is not compared, so the first entry with this controller
                // type and name is removed, even if that entry belongs to a single object.
                s = loadedStyles.FirstOrDefault(x => x.MapControllerType == st.MapControllerType &&
                                                     x.Name == st.Name);
            }
            // FirstOrDefault returns null when nothing matches, and then the new entry is simply
            // added.
            if (s != null)
                loadedStyles.Remove(s);



            // The new entry always goes to the end of the list, so replacing a style also moves it
            // behind the others. This matters to GetStyle, which takes the first match.
            loadedStyles.Add(st);
        }

        /// <summary>
        /// Добавляет стиль объекта
        /// </summary>
        /// <param name="styleName">Название стиля</param>
        /// <param name="objId">Id объекта</param>
        /// <param name="mapControllerType">Тип объекта, с которым связан стиль</param>
        /// <param name="style">Объект стиля</param>
        public void AddStyle(string styleName, string objId, Type mapControllerType, object style)
        {
            // Each check logs the specific reason through ILog and then throws a UIException with
            // one shared message, so callers learn the cause only from the log.
            if (string.IsNullOrEmpty(styleName))
            {
                RC.Get<ILog>().Error("Ошибка добавления стиля объекта. Не указан 'styleName'.", true);
                throw new UIException("Ошибка добавления стиля объекта.");
            }
            // Only the two known MapController types pass, compared by FullName. Any other type is
            // rejected like null, because GetStyle would never find styles stored under a
            // different key.
            if (mapControllerType == null || (mapControllerType.FullName != typeof(Torsalin.Gis.MapX.MapController).FullName && mapControllerType.FullName != typeof(Torsalin.Gis.Tile.MapController).FullName))
            {
                RC.Get<ILog>().Error("Ошибка добавления стиля объекта. Не указан 'mapControllerType'.", true);
                throw new UIException("Ошибка добавления стиля объекта.");
            }
            // A null style is rejected, but no check is made that the value fits the controller
            // (StyleSet for tile, string for MapX); whatever is passed is stored and later
            // returned as it is.
            if (style == null)
            {
                RC.Get<ILog>().Error("Ошибка добавления стиля объекта. Не указан 'style'.", true);
                throw new UIException("Ошибка добавления стиля объекта.");
            }
            // objId is stored as given, including null or empty; the private AddStyle then treats
            // both of those as a general override for the style name.
            StyleSaver st = new StyleSaver
            {
                MapControllerType = mapControllerType.FullName,
                Name = styleName,
                ObjectId = objId,
                Style = style
            };
            // Goes through the private AddStyle, so an older override with the same key is
            // replaced rather than duplicated.
            AddStyle(st);
        }

        /// <summary>
        /// Возвращает стиль объекта
        /// </summary>
        /// <param name="styleName">Название требуемого стиля</param>
        /// <param name="objId">Id объекта</param>
        /// <param name="mapControllerType">Тип объекта, с которым связан стиль</param>
        /// <param name="addParams">Дополнительные параметры</param>
        /// <returns>Стиль объекта</returns>
        public object GetStyle(string styleName, string objId, Type mapControllerType, Hashtable addParams = null)
        {
            // Lookup order: overrides in loadedStyles, then defaults, then an error. Example:
            // GetStyle("ProdFireStyle", "7", tile type) with no override for object 7 returns the
            // prodFireStyle StyleSet from the defaults. The stored object itself is returned, not
            // a copy, so changes made by a caller affect every later lookup of that style.
            try
            {
                // The same argument checks as AddStyle, so a style that could not be stored can
                // never be asked for either.
                if (string.IsNullOrEmpty(styleName))
                {
                    RC.Get<ILog>().Error("Ошибка получения стиля объекта. Не указан 'styleName'.", true);
                    throw new UIException("Ошибка получения стиля объекта.");
                }
                if (mapControllerType == null || (mapControllerType.FullName != typeof(Torsalin.Gis.MapX.MapController).FullName && mapControllerType.FullName != typeof(Torsalin.Gis.Tile.MapController).FullName))
                {
                    RC.Get<ILog>().Error("Ошибка получения стиля объекта. Не указан 'mapControllerType'.", true);
                    throw new UIException("Ошибка получения стиля объекта.");
                }
                StyleSaver s;
                // With an object id, only an override for that exact object counts. A general
                // override for the same name is skipped, and the search goes straight to the
                // defaults.
                if (!string.IsNullOrEmpty(objId))
                {
                    s = loadedStyles.FirstOrDefault(
                        x => x.MapControllerType == mapControllerType.FullName
                             && x.ObjectId != null && x.ObjectId == objId && x.Name == styleName);
                }
                else
                {
                    // Without an object id, ObjectId is not compared, so the first override with
                    // this name is used, whichever object it was stored for.
                    s = loadedStyles.FirstOrDefault(
                        x => x.MapControllerType == mapControllerType.FullName
                             && x.Name == styleName);
                }

                // Any stored override wins over the default, even for a name that has no default
                // at all; that is how AddStyle can add new style names.
                if (s != null)
                {
                    return s.Style;

                }

                // Defaults are matched by controller type and name only; defaultStyles holds no
                // per-object entries.
                var styleSaver = defaultStyles.FirstOrDefault(
                        x => x.MapControllerType == mapControllerType.FullName
                             && x.Name == styleName);

                if (styleSaver != null)
                {
                    return styleSaver.Style;
                }
                // Logs the style name and controller type, then throws. This UIException passes
                // unchanged through the first catch below, so callers get "Стиль не найден."
                // rather than the generic loading message.
                RC.Get<ILog>().Error(string.Format("Стиль '{0}' для '{1}' не найден.", styleName, mapControllerType),
                    true);
                throw new Torsalin.Exceptions.UIException("Стиль не найден.");
            }
            catch (UIException)
            {
                // UIExceptions thrown above, from the argument checks and the not-found case, pass
                // unchanged so their messages reach the caller.
                throw;
            }
            catch (TorsalinException ex)
            {
                // Other Torsalin exceptions are wrapped in a UIException with the original as
                // inner exception, without logging here.
                throw new UIException("Не удалось загрузить стили отображения объектов.", ex);
            }
            catch (Exception ex)
            {
                // Any other exception is logged first and then wrapped in the same UIException as
                // above.
                RC.Get<ILog>().Error(ex, true);
                throw new UIException("Не удалось загрузить стили отображения объектов.", ex);
            }
        }

        /// <summary>
        /// Загрузка стилей
        /// </summary>
        /// <param name="savedStyles">Загруженные стили</param>
        public void Load(object savedStyles)
        {
            try
            {
                // The old overrides are discarded before parsing starts. If parsing fails part
                // way, loadedStyles keeps only the entries added before the failure, and the
                // exception then passes through the handlers below.
                loadedStyles = new List<StyleSaver>();
                // Only a StringCollection is accepted, the type Save returns. Null or any other
                // type leaves loadedStyles empty without raising an error.
                var collection = savedStyles as StringCollection;
                if (collection != null)
                {
                    // Each string is one serialized StyleSaver, in the form produced by GetXml in
                    // Save.
                    foreach (string savedStyle in collection)
                    {
                        // Going through the private AddStyle means that if two saved strings share
                        // a key, the later one replaces the earlier one.
                        AddStyle(StyleSaver.StyleSaverCreator(savedStyle));
                    }
                }

            }
            catch (UIException)
            {
                // Same three-way handling as GetStyle: UIException passes through, other Torsalin
                // exceptions are wrapped, and anything else is logged and wrapped.
                throw;
            }
            catch (TorsalinException ex)
            {
                throw new UIException("Не удалось загрузить стили отображения объектов.", ex);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                throw new UIException("Не удалось загрузить стили отображения объектов.", ex);
            }
        }

        /// <summary>
        /// Сохраняет стили
        /// </summary>
        /// <returns>Массив строк (сериализованных стилей)</returns>
        public object Save()
        {
            try
            {
                // Only overrides are written; defaults are rebuilt by the constructor, so Save
                // followed by Load on a new manager restores the same lookup results.
                StringCollection savedStyles = new StringCollection();
                // Guards against a null list, although the constructor and Load always assign a
                // new list before Save can run.
                if (loadedStyles != null)
                {
                    foreach (StyleSaver style in loadedStyles)
                    {
                        // One string per override, in list order. Load reads them back in the same
                        // order, so later entries still win when keys repeat.
                        savedStyles.Add(style.GetXml());
                    }
                }
                // Returns an empty collection, not null, when there are no overrides, so Load
                // accepts it and ends with an empty list.
                return savedStyles;
            }
            catch (UIException)
            {
                throw;
            }
            catch (TorsalinException ex)
            {
                throw new UIException("Не удалось сохранить стили отображения объектов.", ex);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                throw new UIException("Не удалось сохранить стили отображения объектов.", ex);
            }
        }

        /// <summary>
        /// Создает bitmap из bitmapsource
        /// </summary>
        private Bitmap BitmapFromSource(BitmapSource bitmapsource)
        {
            // Converts a WPF BitmapSource into a System.Drawing.Bitmap by encoding it as PNG into
            // memory and decoding that stream again.
            Bitmap bitmap;
            using (var outStream = new MemoryStream())
            {
                // PNG is a lossless format that keeps the alpha channel, so transparent parts of
                // the icons stay transparent in the resulting Bitmap.
                BitmapEncoder enc = new PngBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(bitmapsource));
                enc.Save(outStream);
                // The Bitmap is created while the stream is still open; the using block then
                // disposes the MemoryStream when it ends.
                bitmap = new System.Drawing.Bitmap(outStream);
            }

            return bitmap;
        }

        #endregion

        #region IDisposable members

        /// <summary>
        /// Standard dispose pattern: the real work is in Dispose(bool), and GC.SuppressFinalize
        /// stops a finalizer from running for this object after an explicit dispose.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Set once disposal has run, so a second Dispose call returns at once instead of disposing
        /// the styles again.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// Protected and virtual so that a derived class can add its own cleanup. This class
        /// declares no finalizer, so disposing is true whenever the call comes from Dispose().
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed) return;
            // Style values are disposed only on an explicit Dispose, never when disposing is
            // false.
            if (disposing)
            {
                // Disposes every default style value that implements IDisposable. The string
                // values for MapX do not, and the "as" cast returns null for them, so "?." skips
                // them. Objects that GetStyle returned earlier are these same instances, so
                // callers must stop using them after the manager is disposed.
                if (defaultStyles != null)
                    foreach (StyleSaver x in defaultStyles)
                    {
                        (x.Style as IDisposable)?.Dispose();
                    }
                // Overrides get the same treatment as defaults, including style objects that
                // callers passed in through AddStyle.
                if (loadedStyles != null)
                {
                    foreach (StyleSaver x in loadedStyles)
                    {
                        (x.Style as IDisposable)?.Dispose();
                    }
                }
            }

            // Set even when disposing is false, so no later call disposes the styles.
            disposed = true;
        }

        #endregion IDisposable members




    }
}
