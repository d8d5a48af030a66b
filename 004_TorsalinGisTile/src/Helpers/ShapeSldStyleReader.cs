/*
 * Reads a style description from an SLD file that sits beside a shape file (same path, .sld
 * extension) and turns it into a Mapsui VectorStyleTheme. GetStyleForShape calls loadFile once per
 * file name. loadFile walks NamedLayer, UserStyle, FeatureTypeStyle and its Rule elements, turns
 * each rule's chosen symbolizer into a SymbolNode, and attaches the column and literal of an
 * equality filter. renderData2Theme then picks the most common geometry type and column and builds
 * a default style plus one style per literal value. Results and attempted names are kept per
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Torsalin.Gis.Tile.Model;
using Mapsui.Styles;
using Color = System.Drawing.Color;

namespace Torsalin.Gis.Tile.Helpers
{
  public class ShapeSldStyleReader
  {
    /// <summary>
    /// Keyed by the bare file name without directory or extension, so shape files with the same
    /// name in different folders share one result.
    /// </summary>
    private readonly Dictionary<string, IStyle> preparedStyles = new Dictionary<string, IStyle>();
    /// <summary>
    /// Holds every name already tried, including those that produced no style, so a missing or
    /// unreadable SLD is not read again.
    /// </summary>
    private readonly List<string> checkedFiles = new List<string>();


    public IStyle GetStyleForShape(string shapeFileName)
    {
      if (string.IsNullOrWhiteSpace(shapeFileName)) return null;
      var fullName = Path.GetFullPath(shapeFileName);

      var fileName = Path.GetFileNameWithoutExtension(shapeFileName);
      if (!checkedFiles.Contains(fileName))
        loadFile(fullName);

      // Null when the SLD was absent, malformed or yielded no theme.
      return preparedStyles.ContainsKey(fileName)
        ? preparedStyles[fileName]
        : null;
    }


    private class StyleMapLayer
    {
      private readonly List<SymbolNode> _symbols = new List<SymbolNode>();

      public List<SymbolNode> Symbols
      {
        get { return _symbols; }
      }

      public string ColumnName { get; set; }

      public MapLayerType LayerType { get; set; }
    }


    /// <summary>
    /// One rule: its geometry type and colours, plus the column and literal when it had an equality
    /// filter. An unfiltered rule leaves ColumnName and Value null.
    /// </summary>
    private class SymbolNode
    {
      public string ColumnName { get; set; }

      public MapLayerType Type { get; set; }

      public string Value { get; set; }

      public Color Color { get; set; }

      public Color? BorderColor { get; set; }
    }


    private enum MapLayerType
    {
      Point,

      Polygon,

      Line
    }


    private void loadFile(string fullFilePath)
    {
      var fInfo = new FileInfo(fullFilePath);

      // Strips the extension and appends .sld, so C:\data\roads.shp becomes C:\data\roads.sld. A
      // name with no extension just gets .sld appended.
      var pathToUserStyle = $"{fInfo.FullName.Remove(fInfo.FullName.Length - fInfo.Extension.Length, fInfo.Extension.Length)}.sld";
      var fileName = Path.GetFileNameWithoutExtension(fullFilePath);
      // Recorded before any early return, so failures are remembered too.
      checkedFiles.Add(fileName);

      if (!File.Exists(pathToUserStyle))
        return;


      XDocument styleContent;
      try
      {
        // Only malformed XML is swallowed; an I/O error while reading propagates to the caller.
        styleContent = XDocument.Load(pathToUserStyle);
      }
      catch (System.Xml.XmlException)
      {
        return;
      }
      var man = styleContent.Root;
      // Elements are matched by local name only, so any SLD namespace or prefix works.
      var namedLayer = man?.ElementByLocalName("NamedLayer");
      if (namedLayer == null)
        return;

      var userStyle = namedLayer.ElementByLocalName("UserStyle");
      if (userStyle == null)
        return;


      var featureTypeStyle = userStyle.ElementByLocalName("FeatureTypeStyle");

      var mapLayer = new StyleMapLayer();
      var rules = featureTypeStyle?.ElementsByLocalName("Rule");
      if (rules == null)
        return;


      foreach (var rule in rules)
      {
        var filter = rule.ElementByLocalName("Filter");
        var lineSymbolizer = rule.ElementByLocalName("LineSymbolizer");
        var polygonSymbolizer = rule.ElementByLocalName("PolygonSymbolizer");
        var pointSymbolizer = rule.ElementByLocalName("PointSymbolizer");

        if (lineSymbolizer == null && polygonSymbolizer == null && pointSymbolizer == null)
          continue;

        // A rule with several symbolizers uses only one: line first, then polygon, then point.
        var symbolNode =
          lineSymbolizer != null
            ? parseLineSymbolNode(lineSymbolizer)
            : polygonSymbolizer != null
              ? parsePolygonSymbolNode(polygonSymbolizer)
              : parsePointSymbolNode(pointSymbolizer);
        if (symbolNode == null)
          continue;

        // A filter other than PropertyIsEqualTo drops the whole rule. A rule with no filter is
        // kept with a null column and value, and can become the default style.
        if (filter != null)
        {
          var eq = filter.ElementByLocalName("PropertyIsEqualTo");
          if (eq == null)
            continue;

          applyEqualityRule2SymbolNode(eq, symbolNode);
        }


        mapLayer.Symbols.Add(symbolNode);
      }

      var customRenderType = renderData2Theme(mapLayer);

      if (customRenderType != null)
      {
        preparedStyles.Add(fileName, customRenderType);
      }
    }

    /// <summary>
    /// Needs a Stroke with an SvgParameter named stroke, otherwise returns null. A colour
    /// ColorTranslator cannot parse falls back to orange.
    /// </summary>
    private SymbolNode parseLineSymbolNode(XElement symbolNode)
    {
      var stroke = symbolNode.ElementByLocalName("Stroke");
      if (stroke == null)
        return null;

      var lines = stroke.ElementsByLocalName("SvgParameter");
      var color = lines.FirstOrDefault(w => w.Attribute("name") != null && w.Attribute("name").Value == "stroke");
      if (color == null)
        return null;

      var res = new SymbolNode { Type = MapLayerType.Line };
      var clr = Color.Orange;
      try
      {
        clr = ColorTranslator.FromHtml(color.Value);
      }
      catch (Exception)
      {
      }

      res.Color = clr;

      return res;
    }

    /// <summary>
    /// Stroke and Fill are both optional, but either one present without its named SvgParameter
    /// rejects the rule. An unreadable stroke colour becomes purple. Without a Fill, the fill
    /// defaults to WhiteSmoke when a border exists and LightGoldenrodYellow when it does not.
    /// </summary>
    private SymbolNode parsePolygonSymbolNode(XElement symbolNode)
    {
      var res = new SymbolNode { Type = MapLayerType.Polygon };

      var stroke = symbolNode.ElementByLocalName("Stroke");
      var fill = symbolNode.ElementByLocalName("Fill");

      if (stroke != null)
      {
        var color = stroke.ElementsByLocalName("SvgParameter").FirstOrDefault(w => w.Attribute("name") != null && w.Attribute("name").Value == "stroke");
        if (color == null)
          return null;

        var boarderColor = Color.Purple;
        try
        {
          boarderColor = ColorTranslator.FromHtml(color.Value);
        }
        catch (Exception)
        {
        }

        res.BorderColor = boarderColor;
      }

      var clr = res.BorderColor.HasValue ? Color.WhiteSmoke : Color.LightGoldenrodYellow;

      if (fill != null)
      {
        var color = fill.ElementsByLocalName("SvgParameter").FirstOrDefault(w => w.Attribute("name") != null && w.Attribute("name").Value == "fill");
        if (color == null)
          return null;

        try
        {
          clr = ColorTranslator.FromHtml(color.Value);
        }
        catch (Exception)
        {
        }
      }

      res.Color = clr;

      return res;
    }

    private SymbolNode parsePointSymbolNode(XElement symbolNode)
    {
      var res = new SymbolNode { Type = MapLayerType.Point };

      // Searches all descendants, so a Fill nested deeper is still found; the first one in
      // document order wins.
      var fill = symbolNode.Descendants().FirstOrDefault(f => f.Name.LocalName == "Fill");

      // Blue remains when there is no Fill or its colour does not parse.
      var clr = Color.Blue;
      
      if (fill != null)
      {
        var color = fill.ElementsByLocalName("SvgParameter").FirstOrDefault(w => w.Attribute("name") != null && w.Attribute("name").Value == "fill");
        if (color == null)
          return null;

        try
        {
          clr = ColorTranslator.FromHtml(color.Value);
        }
        catch (Exception)
        {
        }
      }

      res.Color = clr;
      return res;
    }


    /// <summary>
    /// A missing PropertyName or Literal gives an empty string, not null. An empty Value later
    /// counts as a default rule, while an empty ColumnName still takes part in the column vote.
    /// </summary>
    private void applyEqualityRule2SymbolNode(XElement equalityNode, SymbolNode symbol)
    {
      var col = equalityNode.ElementByLocalName("PropertyName");
      var val = equalityNode.ElementByLocalName("Literal");
      symbol.ColumnName = col != null ? col.Value : "";
      symbol.Value = val != null ? val.Value : "";
    }

    private VectorStyleTheme renderData2Theme(StyleMapLayer mapLayer)
    {
      if (!mapLayer.Symbols.Any())
        return null;

      // Picks the most frequent symbol type. OrderBy is stable and LastOrDefault takes the end, so
      // on a tie the type that first appeared later wins: two line rules followed by two polygon
      // rules give Polygon.
      var mainCommand =
        mapLayer.Symbols.GroupBy(g => g.Type)
          .Select(s => new { Key = s.Key, Count = s.Count() })
          .OrderBy(o => o.Count)
          .LastOrDefault().Key;
      mapLayer.LayerType = mainCommand;

      // Picks the most frequent non-null column, with the same tie rule. Unfiltered rules do not
      // vote, and values filtered on other columns are still keyed under this single column.
      var sumCol = mapLayer.Symbols.Where(w => w.ColumnName != null)
        .GroupBy(g => g.ColumnName)
        .Select(s => new { Key = s.Key, Count = s.Count() })
        .OrderBy(o => o.Count)
        .LastOrDefault();
      mapLayer.ColumnName = sumCol != null ? sumCol.Key : "";

      // Any exception while building the styles or the theme yields no style for the file.
      try
      {
        IStyle commonStyle = null;

        var customStyles = new Dictionary<string, IStyle>();

        // The dominant type alone picks the branch, so every node is rendered as that kind
        // whatever its own type.
        switch (mapLayer.LayerType)
        {
          case MapLayerType.Point:
            {
              foreach (var node in mapLayer.Symbols)
              {
                if (!string.IsNullOrWhiteSpace(node.Value))
                {
                  // The first node with a given literal wins; later duplicates are skipped.
                  if (customStyles.ContainsKey(node.Value))
                    continue;
                }

                // Only the first blank-value node can become the default; later ones are ignored.
                if (commonStyle != null && string.IsNullOrWhiteSpace(node.Value))
                  continue;

                // The default is the first node that reaches here. If the first rule is filtered,
                // its colour is also the default, and createPointByNode runs twice for it, giving
                // two separate bitmaps.
                if (commonStyle == null)
                  commonStyle = createPointByNode(node);

                if (!string.IsNullOrWhiteSpace(node.Value))
                  customStyles.Add(node.Value, createPointByNode(node));
              }
            }
            break;

          default:
            {
              foreach (var node in mapLayer.Symbols)
              {
                if (!string.IsNullOrWhiteSpace(node.Value))
                {
                  if (customStyles.ContainsKey(node.Value))
                    continue;
                }

                if (commonStyle != null && string.IsNullOrWhiteSpace(node.Value))
                  continue;


                // Fill and line share the node colour at width 1; an outline is added only when a
                // border colour was parsed.
                var style = new VectorStyle();
                var clr = node.Color;
                var avrClr = Mapsui.Styles.Color.FromArgb(clr.A, clr.R, clr.G, clr.B);
                style.Fill = new Mapsui.Styles.Brush(avrClr);
                style.Line = new Mapsui.Styles.Pen(avrClr, 1);

                if (node.BorderColor.HasValue)
                {
                  var boardColor = node.BorderColor.Value;
                  var borderAvrClr = Mapsui.Styles.Color.FromArgb(boardColor.A, boardColor.R, boardColor.G, boardColor.B);
                  style.Outline = new Mapsui.Styles.Pen(borderAvrClr, 1);
                }

                if (commonStyle == null)
                  commonStyle = style;

                if (!string.IsNullOrWhiteSpace(node.Value))
                  customStyles.Add(node.Value, style);
              }
              break;
            }
        }


        if (commonStyle == null)
          return null;

        return new VectorStyleTheme(mapLayer.ColumnName, commonStyle, customStyles);
      }
      catch (Exception)
      {
        return null;
      }
    }

    /// <summary>
    /// Draws a filled 3 by 3 pixel circle, with the border colour when present. It then encodes the
    /// circle as PNG and registers it with the BitmapRegistry; the style carries only the returned
    /// id.
    /// </summary>
    private SymbolStyle createPointByNode(SymbolNode node)
    {
      var style = new SymbolStyle();
      var size = 3;

      var bitmap = new System.Drawing.Bitmap(size, size);

      using (var g = Graphics.FromImage(bitmap))
      {
        g.FillEllipse(new SolidBrush(node.Color), 0, 0, size, size);
        if (node.BorderColor.HasValue)
        {
          g.DrawEllipse(new System.Drawing.Pen(node.BorderColor.Value), 0, 0, size, size);
        }
      }

      var memoryStream = new MemoryStream();
      bitmap.Save(memoryStream, ImageFormat.Png);
      var bitmapId = BitmapRegistry.Instance.Register(memoryStream);

      style.BitmapId = bitmapId;
      return style;
    }
  }
}
