/*
 * Declares the MapXLib COM interop surface for .NET. The enumerations are numeric codes passed to
 * and from the COM server as plain integers, so their values must stay as declared. The ComImport
 * classes have extern InternalCall methods with no managed bodies, and the runtime forwards each
 * call to the COM object named by the class's Guid. The collection classes pair a hidden _Item
 * indexer with a GetEnumerator at DispId -4, the standard COM enumerator, which lets foreach walk
 * them. Arguments typed object cross as a VARIANT or an IDispatch pointer, as their MarshalAs
 * attribute says.
 */
namespace MapXLib
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Each result type is a distinct power of two from 1 to 0x40, so the values combine with
    /// bitwise OR. For example, Region | Line is 2 | 8 = 10. The Guid gives the enum its identity
    /// in the type library.
    /// </summary>
    [Guid("94C54329-7EE8-40f5-B8DD-924FC946EC93")]
    public enum SearchResultTypeConstants
    {
        miSearchResultDefault = 0,
        miSearchResultTopmost = 1,
        miSearchResultRegion = 2,
        miSearchResultSymbol = 4,
        miSearchResultLine = 8,
        miSearchResultText = 0x10,
        miSearchResultMultipoint = 0x20,
        miSearchResultCollection = 0x40,
        /// <summary>
        /// 0xfffe sets bits 1 through 15 and clears bit 0, so All covers every flag declared above
        /// it but not Topmost, because 0xfffe &amp; 1 == 0. Default is 0 and sets no bits.
        /// </summary>
        miSearchResultAll = 0xfffe
    }

    /// <summary>
    /// Members without explicit values number from 0 in declaration order, so CentroidWithin is 0
    /// and EntirelyWithin is 2. Reordering them changes the integer the server receives.
    /// </summary>
    public enum SearchTypeConstants
    {
        miSearchTypeCentroidWithin,
        miSearchTypePartiallyWithin,
        miSearchTypeEntirelyWithin
    }

    /// <summary>
    /// This is the type of the SelectionFlag argument of SelectAll and of each SelectBy method in
    /// SelectionClass below. New is 0, Append is 1 and Remove is 2.
    /// </summary>
    public enum SelectionTypeConstants
    {
        miSelectionNew,
        miSelectionAppend,
        miSelectionRemove
    }

    /// <summary>
    /// None is 0, so default(SpreadByConstants) is miSpreadByNone.
    /// </summary>
    public enum SpreadByConstants
    {
        miSpreadByNone,
        miSpreadByColor,
        miSpreadBySize
    }

    /// <summary>
    /// Two implicit values: Pixel is 0 and TenthsOfPoint is 1.
    /// </summary>
    public enum StyleUnitConstants
    {
        miStyleUnitPixel,
        miStyleUnitTenthsOfPoint
    }

    public enum SymbolTypeConstants
    {
        miSymbolTypeTrueTypeFont,
        miSymbolTypeBitmap,
        miSymbolTypeVector
    }

    /// <summary>
    /// The ten themes are numbered 0 to 9 in order. None is last at 9, not 0, so a zeroed
    /// ThemeTypeConstants value is miThemeRanged.
    /// </summary>
    [Guid("370A79C0-EF96-11cf-8796-00AA00B7EF73")]
    public enum ThemeTypeConstants
    {
        miThemeRanged,
        miThemeBarChart,
        miThemePieChart,
        miThemeGradSymbol,
        miThemeDotDensity,
        miThemeIndividualValue,
        miThemeAuto,
        miThemeLabelRanged,
        miThemeLabelIndividualValue,
        miThemeNone
    }

    /// <summary>
    /// The tool identifiers are the sixteen consecutive values 0x3e8 to 0x3f7, that is 1000 to
    /// 1015. Because each value is written out, reordering the members does not change what any of
    /// them sends.
    /// </summary>
    [Guid("BD0D24A1-DFBA-11cf-8796-00AA00B7EF73")]
    public enum ToolConstants
    {
        miArrowTool = 0x3e8,
        miPanTool = 0x3e9,
        miCenterTool = 0x3ea,
        miZoomInTool = 0x3eb,
        miZoomOutTool = 0x3ec,
        miSymbolTool = 0x3ed,
        miTextTool = 0x3ee,
        miSelectTool = 0x3ef,
        miRadiusSelectTool = 0x3f0,
        miRectSelectTool = 0x3f1,
        miPolygonSelectTool = 0x3f2,
        miLabelTool = 0x3f3,
        miAddLineTool = 0x3f4,
        miAddPolylineTool = 0x3f5,
        miAddRegionTool = 0x3f6,
        miAddPointTool = 0x3f7
    }

    /// <summary>
    /// These values run from 0 for Begin to 4 for Completed, in declaration order.
    /// </summary>
    public enum ToolFlagConstants
    {
        miToolBegin,
        miToolEnd,
        miToolEndEscaped,
        miToolInProgress,
        miToolCompleted
    }

    /// <summary>
    /// These values run from 0 for Point to 5 for Polygon, in declaration order.
    /// </summary>
    public enum ToolTypeConstants
    {
        miToolTypePoint,
        miToolTypeLine,
        miToolTypeCircle,
        miToolTypeMarquee,
        miToolTypePoly,
        miToolTypePolygon
    }

    /// <summary>
    /// TypeLibType 2 is FCanCreate, so new ResolveObjectsClass() asks COM to create an instance
    /// from this Guid. ClassInterfaceType.None generates no class interface, so members are reached
    /// through the implemented interfaces.
    /// </summary>
    [ComImport, TypeLibType((short) 2), ClassInterface(ClassInterfaceType.None), Guid("92880602-CD2F-11d1-A34B-00207812EFE7")]
    public class ResolveObjectsClass : CMapXResolveObjects, ResolveObjects, IEnumerable
    {
        /// <summary>
        /// TypeLibFunc 0x40 marks the indexer hidden in the type library. Index is marshalled as a
        /// VARIANT, so any index type the server accepts can be passed boxed.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), TypeLibFunc((short) 0x40), DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern ResolveObject _Item([MarshalAs(UnmanagedType.Struct)] object Index);
        /// <summary>
        /// DispId -4 is the COM new-enumerator member. The custom marshaler wraps the IEnumVARIANT
        /// the server returns as an IEnumerator, and foreach over this class uses it. TypeLibFunc 1
        /// marks the member restricted.
        /// </summary>
        [TypeLibFunc((short) 1), DispId(-4), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Same wrapper pattern, except that the creatable flag is written as
    /// TypeLibTypeFlags.FCanCreate, the value the other classes give as (short) 2.
    /// </summary>
    [ComImport, Guid("6C67BA6D-8175-49E1-AD47-380088D0ABE5"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class RowValuesClass : CMapXRowValues, RowValues, IEnumerable
    {
        /// <summary>
        /// Hidden indexer at DispId 2. The Index argument is a VARIANT, so it is passed boxed.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(2), TypeLibFunc((short) 0x40)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern RowValue _Item([MarshalAs(UnmanagedType.Struct)] object Index);
        /// <summary>
        /// Remove takes its index as a VARIANT, like _Item. Add below takes its row value as
        /// IDispatch, so that argument must be a COM-visible object.
        /// </summary>
        [DispId(3), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void Remove([MarshalAs(UnmanagedType.Struct)] object Index);
        [DispId(4), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern RowValue Add([MarshalAs(UnmanagedType.IDispatch)] object RowValue);
        /// <summary>
        /// RemoveAll takes no arguments and returns nothing to the caller.
        /// </summary>
        [DispId(5), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void RemoveAll();
        /// <summary>
        /// Clone returns the RowValues interface rather than RowValuesClass, so code that needs the
        /// class type must cast.
        /// </summary>
        [DispId(6), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern RowValues Clone();
        /// <summary>
        /// Same enumerator mapping as in ResolveObjectsClass, so foreach over RowValuesClass goes
        /// through the COM enumerator.
        /// </summary>
        [DispId(-4), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), TypeLibFunc((short) 1)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
    }

    [ComImport, TypeLibType((short) 2), ClassInterface(ClassInterfaceType.None), Guid("B0929661-BA3A-11cf-9019-00AA00A53B3C")]
    public partial class SelectionClass : CMapXSelection, Selection, IEnumerable
    {
        /// <summary>
        /// The collection members of the selection use DispIds from 0x10002 upward, while the
        /// selection methods from SelectByRegion on use 1 to 7. Late-bound calls go by these
        /// numbers, so they must match the server's.
        /// </summary>
        [TypeLibFunc((short) 0x40), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x10002)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Feature _Item([MarshalAs(UnmanagedType.Struct)] object Index);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x10003)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Features Clone();
        /// <summary>
        /// Add, Common and Replace take Source as IDispatch, but Remove takes it as a VARIANT, so
        /// Remove's argument need not be a COM object.
        /// </summary>
        [DispId(0x10004), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void Add([MarshalAs(UnmanagedType.IDispatch)] object Source);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x10005)]
        public virtual extern void Common([MarshalAs(UnmanagedType.IDispatch)] object Source);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x10006)]
        public virtual extern void Remove([MarshalAs(UnmanagedType.Struct)] object Source);
        [DispId(0x10007), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void Replace([MarshalAs(UnmanagedType.IDispatch)] object Source);
        /// <summary>
        /// AddByID, RemoveByID and SelectByID all pass the feature ID as a VARIANT, so numeric or
        /// other IDs go in boxed.
        /// </summary>
        [DispId(0x10009), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void AddByID([MarshalAs(UnmanagedType.Struct)] object FeatureID);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x1000a)]
        public virtual extern void RemoveByID([MarshalAs(UnmanagedType.Struct)] object FeatureID);
        /// <summary>
        /// DispId -4 again, so foreach over a SelectionClass goes through the server's enumerator.
        /// </summary>
        [DispId(-4), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), TypeLibFunc((short) 1)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
        /// <summary>
        /// Layer crosses as IDispatch and FeatureID as a VARIANT. The third argument is the New,
        /// Append or Remove code.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern void SelectByRegion([MarshalAs(UnmanagedType.IDispatch)] object Layer, [MarshalAs(UnmanagedType.Struct)] object FeatureID, SelectionTypeConstants SelectionFlag);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(2)]
        public virtual extern void ClearSelection();
        /// <summary>
        /// SearchResultFlags is an optional VARIANT. Type.Missing is the value for an omitted
        /// argument, and that is what C# 4 and later supply when the argument is left out.
        /// </summary>
        [DispId(3), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void SelectByPoint(double X, double Y, SelectionTypeConstants SelectionFlag, [Optional, MarshalAs(UnmanagedType.Struct)] object SearchResultFlags);
        /// <summary>
        /// X, Y and radius are doubles passed by value. The radius is in whatever units the server
        /// uses.
        /// </summary>
        [DispId(4), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void SelectByRadius(double X, double Y, double radius, SelectionTypeConstants SelectionFlag);
        /// <summary>
        /// The two corners are given as X1, Y1 and X2, Y2, followed by the selection flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(5)]
        public virtual extern void SelectByRectangle(double X1, double Y1, double X2, double Y2, SelectionTypeConstants SelectionFlag);
        /// <summary>
        /// SelectAll is the only selection method here that returns a value, a bool produced by the
        /// server.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(6)]
        public virtual extern bool SelectAll(SelectionTypeConstants SelectionFlag);
        [DispId(7), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void SelectByID([MarshalAs(UnmanagedType.Struct)] object FeatureID, SelectionTypeConstants SelectionFlag);
    }

    /// <summary>
    /// Read-only collection wrapper: it exposes only the hidden _Item indexer and the enumerator,
    /// with no Add or Remove.
    /// </summary>
    [ComImport, TypeLibType((short) 2), ClassInterface(ClassInterfaceType.None), Guid("46FF43C1-C9ED-11cf-8796-00AA00B7EF73")]
    public class SourceRowsClass : CMapXSourceRows, SourceRows, IEnumerable
    {
        /// <summary>
        /// The index crosses as a VARIANT, and the result comes back as the SourceRow interface.
        /// </summary>
        [TypeLibFunc((short) 0x40), DispId(2), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern SourceRow _Item([MarshalAs(UnmanagedType.Struct)] object Index);
        /// <summary>
        /// Maps the COM enumerator to IEnumerator so that foreach can walk the source rows.
        /// </summary>
        [TypeLibFunc((short) 1), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
    }

    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("A2C029E1-C867-4175-AC0C-233F7B65894A"), TypeLibType((short) 2)]
    public partial class StyleClass : CMapXStyle, Style
    {
        /// <summary>
        /// The four Pick methods take no arguments and each returns a bool from the server. Their
        /// DispIds run from 0x19 to 0x1c.
        /// </summary>
        [DispId(0x19), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern bool PickRegion();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x1a)]
        public virtual extern bool PickLine();
        [DispId(0x1b), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern bool PickText();
        [DispId(0x1c), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern bool PickSymbol();
        /// <summary>
        /// hDC is a device-context handle carried as a 32-bit int under the stdole OLE_HANDLE
        /// alias. Rectangle goes as IDispatch and SampleText as a BSTR.
        /// </summary>
        [DispId(0x1d), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void DrawTextSample([ComAliasName("stdole.OLE_HANDLE")] int hDC, [MarshalAs(UnmanagedType.IDispatch)] object Rectangle, [MarshalAs(UnmanagedType.BStr)] string SampleText);
        /// <summary>
        /// The symbol, region and line Draw…Sample methods take the same hDC and Rectangle pair but
        /// no sample text.
        /// </summary>
        [DispId(30), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void DrawSymbolSample([ComAliasName("stdole.OLE_HANDLE")] int hDC, [MarshalAs(UnmanagedType.IDispatch)] object Rectangle);
        [DispId(0x1f), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void DrawRegionSample([ComAliasName("stdole.OLE_HANDLE")] int hDC, [MarshalAs(UnmanagedType.IDispatch)] object Rectangle);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x20)]
        public virtual extern void DrawLineSample([ComAliasName("stdole.OLE_HANDLE")] int hDC, [MarshalAs(UnmanagedType.IDispatch)] object Rectangle);
        /// <summary>
        /// Clone returns the Style interface, not StyleClass.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x29)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Style Clone();
        /// <summary>
        /// All four Export…Sample methods share one layout: Destination as a BSTR, a format
        /// constant, Width and Height as doubles, and an optional BackgroundColor VARIANT last.
        /// </summary>
        [DispId(0x31), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void ExportSymbolSample([MarshalAs(UnmanagedType.BStr)] string Destination, ExportFormatConstants Format, double Width, double Height, [Optional, MarshalAs(UnmanagedType.Struct)] object BackgroundColor);
        [DispId(50), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void ExportRegionSample([MarshalAs(UnmanagedType.BStr)] string Destination, ExportFormatConstants Format, double Width, double Height, [Optional, MarshalAs(UnmanagedType.Struct)] object BackgroundColor);
        [DispId(0x33), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void ExportLineSample([MarshalAs(UnmanagedType.BStr)] string Destination, ExportFormatConstants Format, double Width, double Height, [Optional, MarshalAs(UnmanagedType.Struct)] object BackgroundColor);
        /// <summary>
        /// ExportTextSample is the only export that adds SampleText, placed before the optional
        /// BackgroundColor.
        /// </summary>
        [DispId(0x34), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void ExportTextSample([MarshalAs(UnmanagedType.BStr)] string Destination, ExportFormatConstants Format, double Width, double Height, [MarshalAs(UnmanagedType.BStr)] string SampleText, [Optional, MarshalAs(UnmanagedType.Struct)] object BackgroundColor);
    }

    [ComImport, DefaultMember("_Name"), ClassInterface(ClassInterfaceType.None), Guid("77306D57-5C82-11cf-8795-00AA00B7EF73"), TypeLibType((short) 2)]
    public partial class ThemeClass : CMapXTheme, Theme
    {
        /// <summary>
        /// Both help arguments are optional VARIANTs and can be passed as Type.Missing. The bool
        /// result comes from the server.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(8)]
        public virtual extern bool ThemeDlg([MarshalAs(UnmanagedType.Struct), Optional] object HelpFile, [MarshalAs(UnmanagedType.Struct), Optional] object HelpID);
    }

    [ComImport, TypeLibType((short) 2), ClassInterface(ClassInterfaceType.None), Guid("77306D55-5C82-11cf-8795-00AA00B7EF73")]
    public partial class ThemesClass : CMapXThemes, Themes, IEnumerable
    {
        /// <summary>
        /// All four arguments of Add are optional VARIANTs, so any of them can be Type.Missing. The
        /// result comes back as the Theme interface.
        /// </summary>
        [DispId(2), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Theme Add([Optional, MarshalAs(UnmanagedType.Struct)] object Type, [MarshalAs(UnmanagedType.Struct), Optional] object Field, [Optional, MarshalAs(UnmanagedType.Struct)] object Name, [Optional, MarshalAs(UnmanagedType.Struct)] object ComputeTheme);
        /// <summary>
        /// Hidden indexer at DispId 3. In this class Add takes DispId 2, so the numbering differs
        /// from the other collections.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(3), TypeLibFunc((short) 0x40)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Theme _Item([MarshalAs(UnmanagedType.Struct)] object Index);
        /// <summary>
        /// Remove takes a VARIANT index like _Item, and RemoveAll takes no arguments.
        /// </summary>
        [DispId(4), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void Remove([MarshalAs(UnmanagedType.Struct)] object Index);
        [DispId(5), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void RemoveAll();
        /// <summary>
        /// DispId -4 with the same enumerator marshaling, so foreach over ThemesClass yields the
        /// server's themes.
        /// </summary>
        [DispId(-4), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), TypeLibFunc((short) 1)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
    }
}
