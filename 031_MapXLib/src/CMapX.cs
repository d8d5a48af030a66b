using System;
using System.Runtime.InteropServices;

namespace MapXLib
{
    //
    // Summary:
    //     The CMapX interface exposes the following members.
    //
    // Methods:
    //     void ConvertCoord(ref float ScreenX, ref float ScreenY, ref double MapX, ref
    //     double MapY, ConversionConstants Direction);
    //
    //     void ZoomTo(double Zoom, double X, double Y);
    //
    //     void CreateCustomTool(short ToolNumber, ToolTypeConstants Type, Object Cursor,
    //     Object ShiftCursor, Object CtrlCursor, Object bInfoTips);
    //
    //     double Distance(double X1, double Y1, double X2, double Y2);
    //
    //     void Refresh();
    //
    //     void PrintMap(int hDC, int X, int Y, int W, int H);
    //
    //     void ExportMap(string Destination, ExportFormatConstants Format, Object Width,
    //     Object Height);
    //
    //     void PropertyPage();
    //
    //     void ConvertCoordV(ref object ScreenX, ref object ScreenY, ref object MapX,
    //     ref object MapY, ConversionConstants Direction);
    //
    //     void SetSize(int Width, int Height);
    //
    //     bool IsPointVisible(double X, double Y);
    //
    //     bool ClipLine(ref double X1, ref double Y1, ref double X2, ref double Y2);
    //
    //     bool ClipLineV(ref object X1, ref object Y1, ref object X2, ref object Y2);
    //
    //     int GetControl();
    //
    //     void SaveMapAsGeoset(string Name, string FileSpec);
    //
    //     bool ExportMapToMTF(string Destination, short sMapDataCSys, int lMapDataCSysPrecision,
    //     bool bCompressMapData);
    //
    //     void Die(string Password);
    //
    //     void Pan(float ScreenX, float ScreenY);
    //
    //     Point ConvertCoordP(object X, object Y, ConversionConstants Direction);
    //
    //     string MilitaryGridReferenceFromPoint(Object X, Object Y);
    //
    //     bool MilitaryGridReferenceToPoint(string MGRSPoint, ref double X, ref double
    //     Y);
    //
    //     bool MilitaryGridReferenceToPointV(string MGRSPoint, ref object X, ref object
    //     Y);
    //
    //     bool LoadXMLWorkSpace(string XMLWorkSpace);
    //
    //     bool LoadMIProWSAndGST(string WorkSpace, string GeoSet);
    //
    //     void AboutBox();
    [ComImport]
    [Guid("9D6ED197-5910-11D2-98A6-00A0C9742CCA")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface CMapX
    {
        /// <summary>
        /// Conversion runs in the direction given by Direction; ref arguments are both read and
        /// written by the call.
        /// </summary>
        [DispId(34)]
        void ConvertCoord(ref float ScreenX, ref float ScreenY, ref double MapX, ref double MapY, ConversionConstants Direction);
        [DispId(35)]
        void ZoomTo(double Zoom, double X, double Y);
        /// <summary>
        /// The cursor arguments and bInfoTips are VARIANTs; the optional ones are passed as missing
        /// when omitted.
        /// </summary>
        [DispId(36)]
        void CreateCustomTool(short ToolNumber, ToolTypeConstants Type, [MarshalAs(UnmanagedType.Struct)] object Cursor, [Optional][MarshalAs(UnmanagedType.Struct)] object ShiftCursor, [Optional][MarshalAs(UnmanagedType.Struct)] object CtrlCursor, [Optional][MarshalAs(UnmanagedType.Struct)] object bInfoTips);
        [DispId(37)]
        double Distance(double X1, double Y1, double X2, double Y2);
        /// <summary>
        /// -550 is the standard DISPID_REFRESH, not a custom control member.
        /// </summary>
        [DispId(-550)]
        void Refresh();
        /// <summary>
        /// hDC is an OLE_HANDLE passed as a 32-bit int, so a handle wider than 32 bits does not
        /// fit.
        /// </summary>
        [DispId(38)]
        void PrintMap([ComAliasName("stdole.OLE_HANDLE")] int hDC, int X, int Y, int W, int H);
        /// <summary>
        /// Width and Height are optional VARIANTs; they are left missing when omitted.
        /// </summary>
        [DispId(39)]
        void ExportMap([MarshalAs(UnmanagedType.BStr)] string Destination, ExportFormatConstants Format, [Optional][MarshalAs(UnmanagedType.Struct)] object Width, [Optional][MarshalAs(UnmanagedType.Struct)] object Height);
        [DispId(40)]
        void PropertyPage();
        /// <summary>
        /// A variant form of ConvertCoord for callers that hold coordinates as VARIANTs.
        /// </summary>
        [DispId(41)]
        void ConvertCoordV([MarshalAs(UnmanagedType.Struct)] ref object ScreenX, [MarshalAs(UnmanagedType.Struct)] ref object ScreenY, [MarshalAs(UnmanagedType.Struct)] ref object MapX, [MarshalAs(UnmanagedType.Struct)] ref object MapY, ConversionConstants Direction);
        [DispId(42)]
        void SetSize(int Width, int Height);
        [DispId(43)]
        bool IsPointVisible(double X, double Y);
        /// <summary>
        /// The endpoints are passed by ref, so the call can overwrite them.
        /// </summary>
        [DispId(44)]
        bool ClipLine(ref double X1, ref double Y1, ref double X2, ref double Y2);
        /// <summary>
        /// A VARIANT form of ClipLine with the same by-ref endpoint arguments.
        /// </summary>
        [DispId(45)]
        bool ClipLineV([MarshalAs(UnmanagedType.Struct)] ref object X1, [MarshalAs(UnmanagedType.Struct)] ref object Y1, [MarshalAs(UnmanagedType.Struct)] ref object X2, [MarshalAs(UnmanagedType.Struct)] ref object Y2);
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(46)]
        int GetControl();
        [DispId(47)]
        void SaveMapAsGeoset([MarshalAs(UnmanagedType.BStr)] string Name, [MarshalAs(UnmanagedType.BStr)] string FileSpec);
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(48)]
        bool ExportMapToMTF([MarshalAs(UnmanagedType.BStr)] string Destination, short sMapDataCSys, int lMapDataCSysPrecision, bool bCompressMapData);
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(59)]
        void Die([MarshalAs(UnmanagedType.BStr)] string Password);
        [DispId(64)]
        void Pan(float ScreenX, float ScreenY);
        [DispId(68)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Point ConvertCoordP([MarshalAs(UnmanagedType.Struct)] object X, [MarshalAs(UnmanagedType.Struct)] object Y, ConversionConstants Direction);
        [DispId(73)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string MilitaryGridReferenceFromPoint([MarshalAs(UnmanagedType.Struct)] object X, [MarshalAs(UnmanagedType.Struct)] object Y);
        /// <summary>
        /// X and Y are by-ref outputs; the bool return reports whether the call succeeded.
        /// </summary>
        [DispId(74)]
        bool MilitaryGridReferenceToPoint([MarshalAs(UnmanagedType.BStr)] string MGRSPoint, ref double X, ref double Y);
        [DispId(75)]
        bool MilitaryGridReferenceToPointV([MarshalAs(UnmanagedType.BStr)] string MGRSPoint, [MarshalAs(UnmanagedType.Struct)] ref object X, [MarshalAs(UnmanagedType.Struct)] ref object Y);
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(77)]
        bool LoadXMLWorkSpace([MarshalAs(UnmanagedType.BStr)] string XMLWorkSpace);
        /// <summary>
        /// GeoSet is optional; when it is omitted, no BStr is sent.
        /// </summary>
        [DispId(78)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        bool LoadMIProWSAndGST([MarshalAs(UnmanagedType.BStr)] string WorkSpace, [Optional][MarshalAs(UnmanagedType.BStr)] string GeoSet);
        /// <summary>
        /// -552 is the standard DISPID_ABOUTBOX.
        /// </summary>
        [DispId(-552)]
        void AboutBox();
        // Properties of the control as the ActiveX host AxMap reads and writes them, with the
        // DispIds AxMap declares for them.
        [DispId(60)]
        bool PanAnimationLayer { get; set; }
        [DispId(10)]
        string GeoSet { get; set; }
        [DispId(50)]
        int DefaultConversionResolution { get; set; }
        [DispId(3)]
        Annotations Annotations { get; }
        [DispId(6)]
        bool AutoRedraw { get; set; }
        [DispId(28)]
        AreaUnitConstants AreaUnit { get; set; }
        [DispId(-501)]
        uint BackColor { get; set; }
        [DispId(-515)]
        int hWnd { get; }
        [DispId(14)]
        short MaxSearchTime { get; set; }
        [DispId(62)]
        string MouseIcon { get; set; }
        [DispId(20)]
        ToolConstants CurrentTool { get; set; }
        [DispId(21)]
        CursorConstants MousePointer { get; set; }
        [DispId(51)]
        MousewheelSupportConstants MousewheelSupport { get; set; }
        [DispId(7)]
        double Zoom { get; set; }
        [DispId(8)]
        double CenterX { get; set; }
        [DispId(9)]
        double CenterY { get; set; }
        [DispId(29)]
        Rectangle Bounds { get; set; }
        [DispId(30)]
        CoordSys DisplayCoordSys { get; set; }
        [DispId(4)]
        IRowCursor Dataset { get; set; }
        [DispId(22)]
        DataSets DataSets { get; }
        [DispId(1)]
        string DataSetGeoField { get; set; }
        [DispId(19)]
        ThemeTypeConstants DataSetTheme { get; set; }
        [DispId(72)]
        bool DynamicSelectionSupport { get; set; }
        [DispId(17)]
        Style DefaultStyle { get; set; }
        [DispId(66)]
        int _Unused { get; set; }
        [DispId(32)]
        bool ExportSelection { get; set; }
        [DispId(67)]
        int CheckEscapeKeyInterval { get; set; }
        [DispId(33)]
        Style SelectionStyle { get; set; }
        [DispId(27)]
        Geosets Geosets { get; }
        [DispId(5)]
        Layers Layers { get; }
        [DispId(31)]
        CoordSys NumericCoordSys { get; set; }
        [DispId(58)]
        bool WaitCursorEnabled { get; set; }
        [DispId(25)]
        MapUnitConstants MapUnit { get; set; }
        [DispId(54)]
        float MapScreenHeight { get; }
        [DispId(53)]
        float MapScreenWidth { get; }
        [DispId(15)]
        PaperUnitConstants PaperUnit { get; set; }
        [DispId(18)]
        string GeoDictionary { get; set; }
        [DispId(11)]
        double GeoSetWidth { get; }
        [DispId(12)]
        double MapPaperHeight { get; }
        [DispId(13)]
        double MapPaperWidth { get; }
        [DispId(52)]
        bool MatchNumericFields { get; set; }
        [DispId(57)]
        short MatchThreshold { get; set; }
        [DispId(26)]
        double Rotation { get; set; }
        [DispId(23)]
        Title Title { get; }
        [DispId(24)]
        string TitleText { get; set; }
        [DispId(16)]
        bool PreferCompactLegends { get; set; }
        [DispId(2)]
        string Version { get; }
        [DispId(55)]
        int RedrawInterval { get; set; }
        [DispId(56)]
        string SearchPath { get; set; }
        [DispId(70)]
        bool SnapToNodeSupport { get; set; }
        [DispId(71)]
        short SnapTolerance { get; set; }
        [DispId(63)]
        bool InfotipSupport { get; set; }
        [DispId(61)]
        int InfotipPopupDelay { get; set; }
        [DispId(49)]
        FeatureFactory FeatureFactory { get; }
        [DispId(65)]
        short FeatureEditMode { get; set; }
        [DispId(69)]
        bool ReuseEquivalentOnRestore { get; set; }
        [DispId(76)]
        bool EditableLabels { get; set; }
    }
}
