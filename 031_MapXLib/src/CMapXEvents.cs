/*
 * Declares the COM source interface whose methods the object calls to raise events; a .NET sink
 * implements it, and each call arrives by DispId. The negative DispIds from -600 to -608 are the
 * standard OLE stock events for clicks, keys, mouse and errors, and the positive ones belong to
 * the object. Parameters marked ref are passed by reference, so a value the handler writes, such
 * as a flag or a key code, is returned to the raising object when the handler returns.
 */
#pragma warning disable CS1591

namespace MapXLib
{
    using System.Runtime.InteropServices;
    
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDispatchable)]
    [GuidAttribute("9D6ED198-5910-11D2-98A6-00A0C9742CCA")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImportAttribute()]
    public interface CMapXEvents
    {
        /// <summary>
        /// -600 and -601 are the stock click and double-click ids, and neither event carries
        /// arguments.
        /// </summary>
        [DispIdAttribute(-600)]
        void Click();
        
        [DispIdAttribute(-601)]
        void DblClick();
        
        /// <summary>
        /// -608 is the stock error event. Description and CancelDisplay are by reference, so a
        /// handler can rewrite the message or set the flag, and the values left in them are
        /// returned to the object.
        /// </summary>
        [DispIdAttribute(-608)]
        void Error(
                    short Number, 
                    [MarshalAs(UnmanagedType.BStr)]
                    ref string Description, 
                    int Scode, 
                    [MarshalAs(UnmanagedType.BStr)]
                    string Source, 
                    [MarshalAs(UnmanagedType.BStr)]
                    string HelpFile, 
                    int HelpContext, 
                    ref bool CancelDisplay);
        
        /// <summary>
        /// KeyCode is by reference, so a handler can replace it. Shift is by value, so writes to it
        /// are not returned.
        /// </summary>
        [DispIdAttribute(-602)]
        void KeyDown(
                    ref short KeyCode, 
                    short Shift);
        
        /// <summary>
        /// KeyAscii is by reference, like KeyCode, so the value the handler leaves in it goes back
        /// to the object.
        /// </summary>
        [DispIdAttribute(-603)]
        void KeyPress(
                    ref short KeyAscii);
        
        [DispIdAttribute(-604)]
        void KeyUp(
                    ref short KeyCode, 
                    short Shift);
        
        /// <summary>
        /// The stock ids are out of order here: MouseMove is -606, while MouseDown and MouseUp are
        /// -605 and -607. Reordering these declarations is harmless as long as each id stays with
        /// its method.
        /// </summary>
        [DispIdAttribute(-606)]
        void MouseMove(
                    short Button, 
                    short Shift, 
                    float X, 
                    float Y);
        
        [DispIdAttribute(-605)]
        void MouseDown(
                    short Button, 
                    short Shift, 
                    float X, 
                    float Y);
        
        [DispIdAttribute(-607)]
        void MouseUp(
                    short Button, 
                    short Shift, 
                    float X, 
                    float Y);
        
        [DispIdAttribute(1)]
        void SelectionChanged();
        
        /// <summary>
        /// Matches arrives as a VARIANT, and Choice and Cancel are by-reference values that are
        /// returned to the object.
        /// </summary>
        [DispIdAttribute(2)]
        void ResolveDataBind(
                    short Flag, 
                    short NumMatches, 
                    [MarshalAs(UnmanagedType.Struct)]
                    object Matches, 
                    ref short Choice, 
                    ref bool Cancel);
        
        /// <summary>
        /// X1 through Y2 and Distance arrive as doubles, and EnableDefault is the only by-reference
        /// parameter.
        /// </summary>
        [DispIdAttribute(3)]
        void ToolUsed(
                    short ToolNum, 
                    double X1, 
                    double Y1, 
                    double X2, 
                    double Y2, 
                    double Distance, 
                    bool Shift, 
                    bool Ctrl, 
                    ref bool EnableDefault);
        
        /// <summary>
        /// Value and Done are by reference, so a handler can fill Value and set Done, and both are
        /// handed back when the call returns.
        /// </summary>
        [DispIdAttribute(4)]
        void RequestData(
                    [MarshalAs(UnmanagedType.BStr)]
                    string DataSetName, 
                    int Row, 
                    short Field, 
                    [MarshalAs(UnmanagedType.Struct)]
                    ref object Value, 
                    ref bool Done);
        
        /// <summary>
        /// GeoFieldValue is a by-reference BSTR, so a replacement string written by the handler is
        /// returned.
        /// </summary>
        [DispIdAttribute(5)]
        void DataMismatch(
                    [MarshalAs(UnmanagedType.BStr)]
                    string DataSetName, 
                    int Row, 
                    [MarshalAs(UnmanagedType.BStr)]
                    ref string GeoFieldValue);
        
        [DispIdAttribute(6)]
        void MapViewChanged();
        
        [DispIdAttribute(7)]
        void AnnotationAdded(
                    [MarshalAs(UnmanagedType.IDispatch)]
                    object Annotation);
        
        [DispIdAttribute(8)]
        void AnnotationChanged(
                    short ChangeType, 
                    [MarshalAs(UnmanagedType.IDispatch)]
                    object Annotation, 
                    ref bool EnableDefault);
        
        [DispIdAttribute(9)]
        void ThemeModifyRequested(
                    [MarshalAs(UnmanagedType.IDispatch)]
                    object Theme);
        
        /// <summary>
        /// The two device-context handles arrive as 32-bit ints tagged OLE_HANDLE. The layer and
        /// both rectangles arrive as IDispatch objects.
        /// </summary>
        [DispIdAttribute(10)]
        void DrawUserLayer(
                    [MarshalAs(UnmanagedType.IDispatch)]
                    object Layer, 
                    [ComAliasNameAttribute("stdole.OLE_HANDLE")]
                    int hOutputDC, 
                    [ComAliasNameAttribute("stdole.OLE_HANDLE")]
                    int hAttributeDC, 
                    [MarshalAs(UnmanagedType.IDispatch)]
                    object RectFull, 
                    [MarshalAs(UnmanagedType.IDispatch)]
                    object RectInvalid);
        
        [DispIdAttribute(11)]
        void PolyToolUsed(
                    short ToolNum, 
                    int Flags, 
                    [MarshalAs(UnmanagedType.IDispatch)]
                    object Points, 
                    bool bShift, 
                    bool bCtrl, 
                    ref bool EnableDefault);
        
        /// <summary>
        /// X and Y are by-reference floats here, unlike the by-value coordinates of the button
        /// events. Changes a handler makes to them are returned along with EnableDefault.
        /// </summary>
        [DispIdAttribute(12)]
        void MouseWheel(
                    int Flags, 
                    short zDelta, 
                    ref float X, 
                    ref float Y, 
                    ref bool EnableDefault);
        
        [DispIdAttribute(13)]
        void MapInitialized();
        
        /// <summary>
        /// This has the same signature as ResolveDataBind but uses DispId 14. Both methods exist on
        /// the interface, and each is reached through its own id.
        /// </summary>
        [DispIdAttribute(14)]
        void ResolveDataBindEx(
                    short Flag, 
                    short NumMatches, 
                    [MarshalAs(UnmanagedType.Struct)]
                    object Matches, 
                    ref short Choice, 
                    ref bool Cancel);
        
        [DispIdAttribute(15)]
        void MapDraw(
                    short Flag);
        
        [DispIdAttribute(16)]
        void AddFeatureToolUsed(
                    short ToolNum, 
                    int Flags, 
                    [MarshalAs(UnmanagedType.IDispatch)]
                    object Feature, 
                    bool bShift, 
                    bool bCtrl, 
                    ref bool EnableDefault);
        
        /// <summary>
        /// ChangingLabels is typed as the Labels interface, not as a bare IDispatch object like the
        /// annotation events use.
        /// </summary>
        [DispIdAttribute(17)]
        void LabelChanged(
                    short ChangeType, 
                    [MarshalAs(UnmanagedType.Interface)]
                    Labels ChangingLabels, 
                    ref bool EnableDefault);
    }
}
#pragma warning restore CS1591
