// Properties of the MapX type library's dispatch interfaces that the library's users read and
// set (collection items and counts, layer, dataset, feature, style, theme and legend properties),
// declared on the interfaces and their coclasses in the other interop files.
namespace MapXLib
{
    using System.Runtime.InteropServices;

    public partial interface CMapXLayers
    {
        [DispId(0)] Layer this[[MarshalAs(UnmanagedType.Struct)] object Index] { get; }
        [DispId(1)] int Count { get; }
        [DispId(9)] Layer AnimationLayer { get; set; }
    }

    public partial interface CMapXLayer
    {
        [DispId(1)] string Name { get; set; }
        [DispId(2)] LayerTypeConstants Type { get; }
        [DispId(3)] bool Visible { get; set; }
        [DispId(4)] bool Selectable { get; set; }
        [DispId(5)] string KeyField { get; set; }
        [DispId(6)] string FileSpec { get; }
        [DispId(7)] LabelProperties LabelProperties { get; }
        [DispId(8)] Selection Selection { get; }
        [DispId(9)] Rectangle Bounds { get; }
        [DispId(0)] string _Name { get; set; }
        [DispId(10)] bool AutoLabel { get; set; }
        [DispId(11)] bool Editable { get; set; }
        [DispId(12)] Features AllFeatures { get; }
        [DispId(13)] Features NoFeatures { get; }
        [DispId(14)] double ZoomMax { get; set; }
        [DispId(15)] bool ShowNodes { get; set; }
        [DispId(16)] bool ShowLineDirection { get; set; }
    }

    public partial interface CMapXDatasets
    {
        [DispId(0)] Dataset this[[MarshalAs(UnmanagedType.Struct)] object Index] { get; }
        [DispId(1)] int Count { get; }
    }

    public partial class DataSetsClass
    {
        [DispId(0)] public virtual extern Dataset this[[MarshalAs(UnmanagedType.Struct)] object Index] { get; }
        [DispId(1)] public virtual extern int Count { get; }
    }

    public partial interface CMapXDataset
    {
        [DispId(1)] string Name { get; }
        [DispId(2)] Fields Fields { get; }
        [DispId(3)] int RowCount { get; }
        [DispId(4)] Themes Themes { get; }
        [DispId(5)] Layer Layer { get; }
    }

    public partial class DatasetClass
    {
        [DispId(1)] public virtual extern string Name { get; }
        [DispId(2)] public virtual extern Fields Fields { get; }
        [DispId(3)] public virtual extern int RowCount { get; }
        [DispId(4)] public virtual extern Themes Themes { get; }
        [DispId(5)] public virtual extern Layer Layer { get; }
    }

    public partial interface CMapXFeatures
    {
        [DispId(0)] Feature this[[MarshalAs(UnmanagedType.Struct)] object Index] { get; }
        [DispId(1)] int Count { get; }
    }

    public partial class FeaturesClass
    {
        [DispId(0)] public virtual extern Feature this[[MarshalAs(UnmanagedType.Struct)] object Index] { get; }
        [DispId(1)] public virtual extern int Count { get; }
    }

    public partial interface CMapXSelection
    {
        [DispId(0)] Feature this[[MarshalAs(UnmanagedType.Struct)] object Index] { get; }
        [DispId(1)] int Count { get; }
    }

    public partial class SelectionClass
    {
        [DispId(0)] public virtual extern Feature this[[MarshalAs(UnmanagedType.Struct)] object Index] { get; }
        [DispId(1)] public virtual extern int Count { get; }
    }

    public partial interface CMapXFeature
    {
        [DispId(1)] Parts Parts { get; }
        [DispId(2)] Style Style { get; set; }
        [DispId(3)] double Area { get; }
        [DispId(4)] string KeyValue { get; set; }
        [DispId(5)] Layer Layer { get; }
        [DispId(6)] FeatureTypeConstants Type { get; set; }
        [DispId(7)] double CenterX { get; }
        [DispId(8)] double CenterY { get; }
        [DispId(9)] Point Point { get; set; }
        [DispId(10)] string Caption { get; set; }
        [DispId(11)] double Length { get; }
        [DispId(12)] Rectangle Bounds { get; }
        [DispId(13)] string FeatureKey { get; }
    }

    public partial class FeatureClass
    {
        [DispId(1)] public virtual extern Parts Parts { get; }
        [DispId(2)] public virtual extern Style Style { get; set; }
        [DispId(3)] public virtual extern double Area { get; }
        [DispId(4)] public virtual extern string KeyValue { get; set; }
        [DispId(5)] public virtual extern Layer Layer { get; }
        [DispId(6)] public virtual extern FeatureTypeConstants Type { get; set; }
        [DispId(7)] public virtual extern double CenterX { get; }
        [DispId(8)] public virtual extern double CenterY { get; }
        [DispId(9)] public virtual extern Point Point { get; set; }
        [DispId(10)] public virtual extern string Caption { get; set; }
        [DispId(11)] public virtual extern double Length { get; }
        [DispId(12)] public virtual extern Rectangle Bounds { get; }
        [DispId(13)] public virtual extern string FeatureKey { get; }
    }

    public partial interface CMapXFields
    {
        [DispId(0)] Field this[[MarshalAs(UnmanagedType.Struct)] object Index] { get; }
        [DispId(1)] int Count { get; }
    }

    public partial class FieldsClass
    {
        [DispId(0)] public virtual extern Field this[[MarshalAs(UnmanagedType.Struct)] object Index] { get; }
        [DispId(1)] public virtual extern int Count { get; }
    }

    public partial interface CMapXPoints
    {
        [DispId(0)] Point this[[MarshalAs(UnmanagedType.Struct)] object Index] { get; }
        [DispId(1)] int Count { get; }
    }

    public partial class PointsClass
    {
        [DispId(0)] public virtual extern Point this[[MarshalAs(UnmanagedType.Struct)] object Index] { get; }
        [DispId(1)] public virtual extern int Count { get; }
    }

    public partial interface CMapXParts
    {
        [DispId(0)] Points this[[MarshalAs(UnmanagedType.Struct)] object Index] { get; }
        [DispId(1)] int Count { get; }
    }

    public partial class PartsClass
    {
        [DispId(0)] public virtual extern Points this[[MarshalAs(UnmanagedType.Struct)] object Index] { get; }
        [DispId(1)] public virtual extern int Count { get; }
    }

    public partial interface CMapXPoint
    {
        [DispId(1)] double X { get; }
        [DispId(2)] double Y { get; }
    }

    public partial class PointClass
    {
        [DispId(1)] public virtual extern double X { get; }
        [DispId(2)] public virtual extern double Y { get; }
    }

    public partial interface CMapXRectangle
    {
        [DispId(1)] double XMin { get; }
        [DispId(2)] double YMin { get; }
        [DispId(3)] double XMax { get; }
        [DispId(4)] double YMax { get; }
        [DispId(5)] double Width { get; }
        [DispId(6)] double Height { get; }
    }

    public partial class RectangleClass
    {
        [DispId(1)] public virtual extern double XMin { get; }
        [DispId(2)] public virtual extern double YMin { get; }
        [DispId(3)] public virtual extern double XMax { get; }
        [DispId(4)] public virtual extern double YMax { get; }
        [DispId(5)] public virtual extern double Width { get; }
        [DispId(6)] public virtual extern double Height { get; }
    }

    public partial interface CMapXThemes
    {
        [DispId(0)] Theme this[[MarshalAs(UnmanagedType.Struct)] object Index] { get; }
        [DispId(1)] int Count { get; }
    }

    public partial class ThemesClass
    {
        [DispId(0)] public virtual extern Theme this[[MarshalAs(UnmanagedType.Struct)] object Index] { get; }
        [DispId(1)] public virtual extern int Count { get; }
    }

    public partial interface CMapXTheme
    {
        [DispId(1)] string Name { get; set; }
        [DispId(2)] bool Visible { get; set; }
        [DispId(3)] Legend Legend { get; }
        [DispId(4)] ThemeProperties Properties { get; }
    }

    public partial class ThemeClass
    {
        [DispId(1)] public virtual extern string Name { get; set; }
        [DispId(2)] public virtual extern bool Visible { get; set; }
        [DispId(3)] public virtual extern Legend Legend { get; }
        [DispId(4)] public virtual extern ThemeProperties Properties { get; }
    }

    public partial interface CMapXLegend
    {
        [DispId(1)] string Title { get; set; }
        [DispId(2)] string SubTitle { get; set; }
        [DispId(3)] double Left { get; set; }
        [DispId(4)] double Top { get; set; }
        [DispId(5)] double Width { get; }
        [DispId(6)] double Height { get; }
        [DispId(7)] bool Visible { get; set; }
        [DispId(8)] LegendTexts LegendTexts { get; }
    }

    public partial interface CMapXLegendTexts
    {
        [DispId(0)] LegendText this[[MarshalAs(UnmanagedType.Struct)] object Index] { get; }
        [DispId(1)] int Count { get; }
    }

    public partial interface CMapXLayerInfo
    {
        [DispId(1)] LayerInfoTypeConstants Type { get; set; }
    }

    public partial class LayerInfoClass
    {
        [DispId(1)] public virtual extern LayerInfoTypeConstants Type { get; set; }
    }

    public partial interface CMapXStyle
    {
        [DispId(1)] StdFont TextFont { get; set; }
        [DispId(2)] StdFont SymbolFont { get; set; }
        [DispId(3)] uint TextFontColor { get; set; }
        [DispId(4)] uint TextFontBackColor { get; set; }
        [DispId(5)] uint SymbolFontColor { get; set; }
        [DispId(6)] uint SymbolFontBackColor { get; set; }
        [DispId(7)] FillPatternConstants RegionPattern { get; set; }
        [DispId(8)] uint RegionColor { get; set; }
        [DispId(9)] PenStyleConstants LineStyle { get; set; }
        [DispId(10)] short LineWidth { get; set; }
        [DispId(11)] uint LineColor { get; set; }
        [DispId(12)] PenStyleConstants RegionBorderStyle { get; set; }
        [DispId(13)] short RegionBorderWidth { get; set; }
        [DispId(14)] uint RegionBorderColor { get; set; }
        [DispId(15)] short SymbolCharacter { get; set; }
        [DispId(16)] bool TextFontHalo { get; set; }
        [DispId(17)] bool SymbolFontHalo { get; set; }
        [DispId(18)] bool TextFontOpaque { get; set; }
        [DispId(19)] bool SymbolFontOpaque { get; set; }
        [DispId(20)] bool TextFontShadow { get; set; }
        [DispId(21)] bool SymbolFontShadow { get; set; }
        [DispId(22)] uint RegionBackColor { get; set; }
        [DispId(23)] short SymbolFontRotation { get; set; }
        [DispId(24)] short TextFontRotation { get; set; }
        [DispId(25)] SymbolTypeConstants SymbolType { get; set; }
        [DispId(26)] string SymbolBitmapName { get; set; }
        [DispId(27)] int SymbolBitmapSize { get; set; }
        [DispId(28)] bool SymbolBitmapTransparent { get; set; }
        [DispId(29)] short SymbolVectorSize { get; set; }
        [DispId(30)] uint SymbolVectorColor { get; set; }
        [DispId(31)] short SymbolVectorCharacter { get; set; }
    }

    public partial class StyleClass
    {
        [DispId(1)] public virtual extern StdFont TextFont { get; set; }
        [DispId(2)] public virtual extern StdFont SymbolFont { get; set; }
        [DispId(3)] public virtual extern uint TextFontColor { get; set; }
        [DispId(4)] public virtual extern uint TextFontBackColor { get; set; }
        [DispId(5)] public virtual extern uint SymbolFontColor { get; set; }
        [DispId(6)] public virtual extern uint SymbolFontBackColor { get; set; }
        [DispId(7)] public virtual extern FillPatternConstants RegionPattern { get; set; }
        [DispId(8)] public virtual extern uint RegionColor { get; set; }
        [DispId(9)] public virtual extern PenStyleConstants LineStyle { get; set; }
        [DispId(10)] public virtual extern short LineWidth { get; set; }
        [DispId(11)] public virtual extern uint LineColor { get; set; }
        [DispId(12)] public virtual extern PenStyleConstants RegionBorderStyle { get; set; }
        [DispId(13)] public virtual extern short RegionBorderWidth { get; set; }
        [DispId(14)] public virtual extern uint RegionBorderColor { get; set; }
        [DispId(15)] public virtual extern short SymbolCharacter { get; set; }
        [DispId(16)] public virtual extern bool TextFontHalo { get; set; }
        [DispId(17)] public virtual extern bool SymbolFontHalo { get; set; }
        [DispId(18)] public virtual extern bool TextFontOpaque { get; set; }
        [DispId(19)] public virtual extern bool SymbolFontOpaque { get; set; }
        [DispId(20)] public virtual extern bool TextFontShadow { get; set; }
        [DispId(21)] public virtual extern bool SymbolFontShadow { get; set; }
        [DispId(22)] public virtual extern uint RegionBackColor { get; set; }
        [DispId(23)] public virtual extern short SymbolFontRotation { get; set; }
        [DispId(24)] public virtual extern short TextFontRotation { get; set; }
        [DispId(25)] public virtual extern SymbolTypeConstants SymbolType { get; set; }
        [DispId(26)] public virtual extern string SymbolBitmapName { get; set; }
        [DispId(27)] public virtual extern int SymbolBitmapSize { get; set; }
        [DispId(28)] public virtual extern bool SymbolBitmapTransparent { get; set; }
        [DispId(29)] public virtual extern short SymbolVectorSize { get; set; }
        [DispId(30)] public virtual extern uint SymbolVectorColor { get; set; }
        [DispId(31)] public virtual extern short SymbolVectorCharacter { get; set; }
    }

}

namespace MapXLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The OLE font (IFontDisp) the type library hands out for the style's text and symbol fonts.
    /// </summary>
    [ComImport, Guid("BEF6E003-A874-101A-8BBA-00AA00300CAB"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface StdFont
    {
        [DispId(0)] string Name { get; set; }
        [DispId(2)] decimal Size { get; set; }
        [DispId(3)] bool Bold { get; set; }
        [DispId(4)] bool Italic { get; set; }
        [DispId(5)] bool Underline { get; set; }
        [DispId(6)] bool Strikethrough { get; set; }
        [DispId(7)] short Weight { get; set; }
        [DispId(8)] short Charset { get; set; }
    }

    [ComImport, Guid("77306D5E-5C82-11CF-8795-00AA00B7EF73"), TypeLibType((short)4112), InterfaceType((short)2)]
    public interface CMapXLabelProperties
    {
        [DispId(1)] Style Style { get; set; }
        [DispId(2)] bool Visible { get; set; }
        [DispId(3)] Dataset Dataset { get; set; }
        [DispId(4)] Field DataField { get; set; }
        [DispId(5)] bool Overlap { get; set; }
        [DispId(6)] bool Duplicate { get; set; }
        [DispId(7)] short Offset { get; set; }
        [DispId(8)] PositionConstants Position { get; set; }
        [DispId(9)] double LabelZoomMax { get; set; }
    }

    [ComImport, Guid("77306D5E-5C82-11CF-8795-00AA00B7EF73")]
    public interface LabelProperties : CMapXLabelProperties
    {
    }

    [ComImport, Guid("77306D60-5C82-11CF-8795-00AA00B7EF73"), TypeLibType((short)4112), InterfaceType((short)2)]
    public interface CMapXThemeProperties
    {
        [DispId(1)] DistribMethodConstants DistMethod { get; set; }
        [DispId(2)] short NumRanges { get; set; }
        [DispId(3)] bool RoundRanges { get; set; }
        [DispId(4)] double RoundBy { get; set; }
    }

    [ComImport, Guid("77306D60-5C82-11CF-8795-00AA00B7EF73")]
    public interface ThemeProperties : CMapXThemeProperties
    {
    }

    [ComImport, TypeLibType((short)2), ClassInterface(ClassInterfaceType.None), Guid("0A2C8AC1-9A3F-11D0-8796-00AA00B7EF73")]
    public partial class LayerInfoClass : CMapXLayerInfo, LayerInfo
    {
        [DispId(2), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void AddParameter([MarshalAs(UnmanagedType.BStr)] string ParamName, [MarshalAs(UnmanagedType.Struct)] object Param);
    }

    [ComImport, TypeLibType((short)2), ClassInterface(ClassInterfaceType.None), Guid("77306D55-5C82-11CF-8795-00AA00B7EF73")]
    public class RowValueClass : RowValue
    {
        [DispId(1)] public virtual extern object Value { get; set; }
        [DispId(2)] public virtual extern Field Field { get; set; }
        [DispId(3)] public virtual extern Dataset Dataset { get; set; }
    }

    public enum LayerTypeConstants
    {
        miLayerTypeNormal = 0,
        miLayerTypeRaster = 2,
        miLayerTypeSeamless = 4,
        miLayerTypeUnknown = 5,
        miLayerTypeUserDraw = 6,
        miLayerTypeDrilldown = 7
    }

    public enum LayerInfoTypeConstants
    {
        miLayerInfoTypeTab = 0,
        miLayerInfoTypeUserDraw = 1,
        miLayerInfoTypeRaster = 2,
        miLayerInfoTypeShape = 3,
        miLayerInfoTypeServer = 4,
        miLayerInfoTypeGeodictUserName = 5,
        miLayerInfoTypeTemp = 6,
        miLayerInfoTypeNewTable = 7,
        miLayerInfoTypeTABFileSubset = 8
    }
}
