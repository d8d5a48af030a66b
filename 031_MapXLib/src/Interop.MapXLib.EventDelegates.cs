/*
 * Declares delegate types whose parameter lists match the CMapXEvents methods of the same name in
 * order, types and marshaling, so .NET handlers can be attached one event at a time.
 * ComVisibleAttribute(false) keeps the delegates from being exposed to COM. Their ref parameters
 * mirror the by-reference ones in the source interface, so a handler can write to them and the
 * code that invoked the delegate sees the new values.
 */
#pragma warning disable CS1591

namespace MapXLib
{
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// Matches AddFeatureToolUsed, including Feature as an IDispatch object and EnableDefault by
    /// reference.
    /// </summary>
    [ComVisibleAttribute(false)]
    public delegate void CMapXEvents_AddFeatureToolUsedEventHandler(
                short ToolNum, 
                int Flags, 
                [MarshalAs(UnmanagedType.IDispatch)]
                object Feature, 
                bool bShift, 
                bool bCtrl, 
                ref bool EnableDefault);
    
    [ComVisibleAttribute(false)]
    public delegate void CMapXEvents_AnnotationAddedEventHandler(
                [MarshalAs(UnmanagedType.IDispatch)]
                object Annotation);
    
    [ComVisibleAttribute(false)]
    public delegate void CMapXEvents_AnnotationChangedEventHandler(
                short ChangeType, 
                [MarshalAs(UnmanagedType.IDispatch)]
                object Annotation, 
                ref bool EnableDefault);
    
    /// <summary>
    /// Click, DblClick, MapInitialized and MapViewChanged take no arguments, so their delegates
    /// carry none.
    /// </summary>
    [ComVisibleAttribute(false)]
    public delegate void CMapXEvents_ClickEventHandler();
    
    [ComVisibleAttribute(false)]
    public delegate void CMapXEvents_DataMismatchEventHandler(
                [MarshalAs(UnmanagedType.BStr)]
                string DataSetName, 
                int Row, 
                [MarshalAs(UnmanagedType.BStr)]
                ref string GeoFieldValue);
    
    [ComVisibleAttribute(false)]
    public delegate void CMapXEvents_DblClickEventHandler();
    
    /// <summary>
    /// The handles stay 32-bit ints tagged OLE_HANDLE, exactly as in the DrawUserLayer event
    /// method, so the delegate and the sink signature agree.
    /// </summary>
    [ComVisibleAttribute(false)]
    public delegate void CMapXEvents_DrawUserLayerEventHandler(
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
    
    /// <summary>
    /// Description and CancelDisplay keep their ref modifiers, which lets a handler's changes to
    /// the message or the cancel flag reach the invoker.
    /// </summary>
    [ComVisibleAttribute(false)]
    public delegate void CMapXEvents_ErrorEventHandler(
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
    /// KeyCode is ref while Shift is not, the same as in the event method, so only the key code can
    /// be changed by a handler.
    /// </summary>
    [ComVisibleAttribute(false)]
    public delegate void CMapXEvents_KeyDownEventHandler(
                ref short KeyCode, 
                short Shift);
    
    [ComVisibleAttribute(false)]
    public delegate void CMapXEvents_KeyPressEventHandler(
                ref short KeyAscii);
    
    [ComVisibleAttribute(false)]
    public delegate void CMapXEvents_KeyUpEventHandler(
                ref short KeyCode, 
                short Shift);
    
    /// <summary>
    /// ChangingLabels keeps its Labels interface type and interface marshaling rather than being
    /// widened to object.
    /// </summary>
    [ComVisibleAttribute(false)]
    public delegate void CMapXEvents_LabelChangedEventHandler(
                short ChangeType, 
                [MarshalAs(UnmanagedType.Interface)]
                Labels ChangingLabels, 
                ref bool EnableDefault);
    
    [ComVisibleAttribute(false)]
    public delegate void CMapXEvents_MapDrawEventHandler(
                short Flag);
    
    [ComVisibleAttribute(false)]
    public delegate void CMapXEvents_MapInitializedEventHandler();
    
    [ComVisibleAttribute(false)]
    public delegate void CMapXEvents_MapViewChangedEventHandler();
    
    [ComVisibleAttribute(false)]
    public delegate void CMapXEvents_MouseDownEventHandler(
                short Button, 
                short Shift, 
                float X, 
                float Y);
    
    [ComVisibleAttribute(false)]
    public delegate void CMapXEvents_MouseMoveEventHandler(
                short Button, 
                short Shift, 
                float X, 
                float Y);
    
    [ComVisibleAttribute(false)]
    public delegate void CMapXEvents_MouseUpEventHandler(
                short Button, 
                short Shift, 
                float X, 
                float Y);
    
    /// <summary>
    /// X, Y and EnableDefault are all ref, so a handler can move the point and change the flag in
    /// one call.
    /// </summary>
    [ComVisibleAttribute(false)]
    public delegate void CMapXEvents_MouseWheelEventHandler(
                int Flags, 
                short zDelta, 
                ref float X, 
                ref float Y, 
                ref bool EnableDefault);
    
    [ComVisibleAttribute(false)]
    public delegate void CMapXEvents_PolyToolUsedEventHandler(
                short ToolNum, 
                int Flags, 
                [MarshalAs(UnmanagedType.IDispatch)]
                object Points, 
                bool bShift, 
                bool bCtrl, 
                ref bool EnableDefault);
    
    /// <summary>
    /// Value stays a by-reference VARIANT and Done a by-reference bool, matching RequestData on the
    /// event interface, so a value the handler supplies is seen by the invoker.
    /// </summary>
    [ComVisibleAttribute(false)]
    public delegate void CMapXEvents_RequestDataEventHandler(
                [MarshalAs(UnmanagedType.BStr)]
                string DataSetName, 
                int Row, 
                short Field, 
                [MarshalAs(UnmanagedType.Struct)]
                ref object Value, 
                ref bool Done);
}
#pragma warning restore CS1591
