/*
 * Relays each event of the MapXLib.CMapXEvents interface to a matching public delegate field,
 * invoking it only when that field is non-null, so an event with no handler returns without doing
 * anything. Every method passes its arguments through unchanged, and ref parameters travel by
 * reference, so any value a handler writes into them is what the caller sees once the method
 * returns. The internal constructor starts every delegate field at null and the int field at zero.
 * Handlers are attached by assigning the public fields directly, and a new assignment replaces
 * whatever delegate the field held before.
 */
#pragma warning disable 1591

namespace MapXLib {

    /// <summary>
    /// With ClassInterfaceType.None, COM clients reach this object only through the interfaces it
    /// implements, here CMapXEvents, rather than through a generated class interface.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(512)))]
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class CMapXEvents_SinkHelper : MapXLib.CMapXEvents {
        
        /// <summary>
        /// Each field may hold a combined multicast delegate; invoking it calls every handler in
        /// order, and for ref parameters each handler sees the value left by the one before it.
        /// </summary>
        public CMapXEvents_ClickEventHandler m_ClickDelegate;

        public CMapXEvents_DblClickEventHandler m_DblClickDelegate;

        public CMapXEvents_ErrorEventHandler m_ErrorDelegate;

        public CMapXEvents_KeyDownEventHandler m_KeyDownDelegate;

        public CMapXEvents_KeyPressEventHandler m_KeyPressDelegate;

        public CMapXEvents_KeyUpEventHandler m_KeyUpDelegate;

        public CMapXEvents_MouseMoveEventHandler m_MouseMoveDelegate;

        public CMapXEvents_MouseDownEventHandler m_MouseDownDelegate;

        public CMapXEvents_MouseUpEventHandler m_MouseUpDelegate;

        public CMapXEvents_SelectionChangedEventHandler m_SelectionChangedDelegate;

        public CMapXEvents_ResolveDataBindEventHandler m_ResolveDataBindDelegate;

        public CMapXEvents_ToolUsedEventHandler m_ToolUsedDelegate;

        public CMapXEvents_RequestDataEventHandler m_RequestDataDelegate;

        public CMapXEvents_DataMismatchEventHandler m_DataMismatchDelegate;
        
        public CMapXEvents_MapViewChangedEventHandler m_MapViewChangedDelegate;
        
        public CMapXEvents_AnnotationAddedEventHandler m_AnnotationAddedDelegate;

        public CMapXEvents_AnnotationChangedEventHandler m_AnnotationChangedDelegate;
        
        public CMapXEvents_ThemeModifyRequestedEventHandler m_ThemeModifyRequestedDelegate;

        public CMapXEvents_DrawUserLayerEventHandler m_DrawUserLayerDelegate;

        public CMapXEvents_PolyToolUsedEventHandler m_PolyToolUsedDelegate;

        public CMapXEvents_MouseWheelEventHandler m_MouseWheelDelegate;

        public CMapXEvents_MapInitializedEventHandler m_MapInitializedDelegate;

        public CMapXEvents_ResolveDataBindExEventHandler m_ResolveDataBindExDelegate;

        public CMapXEvents_MapDrawEventHandler m_MapDrawDelegate;

        public CMapXEvents_AddFeatureToolUsedEventHandler m_AddFeatureToolUsedDelegate;

        public CMapXEvents_LabelChangedEventHandler m_LabelChangedDelegate;

        /// <summary>
        /// Set to 0 by the constructor; being public, it can be read and written by any code
        /// holding this sink.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// With m_ClickDelegate null the call is a no-op, so raising Click before a handler is
        /// attached neither throws nor queues anything.
        /// </summary>
        public void Click() {
            if ((this.m_ClickDelegate != null)) {
                this.m_ClickDelegate();
            }
        }

        public void DblClick() {
            if ((this.m_DblClickDelegate != null)) {
                this.m_DblClickDelegate();
            }
        }

        /// <summary>
        /// Description and CancelDisplay are passed by ref, so a handler that assigns new values
        /// changes what the caller reads after this returns; if no handler is set, both keep the
        /// caller's values.
        /// </summary>
        public void Error(short Number, ref string Description, int Scode, string Source, string HelpFile, int HelpContext, ref bool CancelDisplay) {
            if ((this.m_ErrorDelegate != null)) {
                this.m_ErrorDelegate(Number, ref Description, Scode, Source, HelpFile, HelpContext, ref CancelDisplay);
            }
        }

        /// <summary>
        /// KeyCode goes by ref: if a handler sets it from 65 to 0, the caller sees 0 afterwards,
        /// while Shift is a copy and cannot be changed this way.
        /// </summary>
        public void KeyDown(ref short KeyCode, short Shift) {
            if ((this.m_KeyDownDelegate != null)) {
                this.m_KeyDownDelegate(ref KeyCode, Shift);
            }
        }

        /// <summary>
        /// KeyAscii is the only argument and is passed by ref, so a handler can replace the value
        /// the caller continues with.
        /// </summary>
        public void KeyPress(ref short KeyAscii) {
            if ((this.m_KeyPressDelegate != null)) {
                this.m_KeyPressDelegate(ref KeyAscii);
            }
        }

        public void KeyUp(ref short KeyCode, short Shift) {
            if ((this.m_KeyUpDelegate != null)) {
                this.m_KeyUpDelegate(ref KeyCode, Shift);
            }
        }

        /// <summary>
        /// The short button and shift values and the float coordinates are forwarded as given,
        /// without conversion or scaling.
        /// </summary>
        public void MouseMove(short Button, short Shift, float x, float y) {
            if ((this.m_MouseMoveDelegate != null)) {
                this.m_MouseMoveDelegate(Button, Shift, x, y);
            }
        }

        public void MouseDown(short Button, short Shift, float x, float y) {
            if ((this.m_MouseDownDelegate != null)) {
                this.m_MouseDownDelegate(Button, Shift, x, y);
            }
        }

        public void MouseUp(short Button, short Shift, float x, float y) {
            if ((this.m_MouseUpDelegate != null)) {
                this.m_MouseUpDelegate(Button, Shift, x, y);
            }
        }

        public void SelectionChanged() {
            if ((this.m_SelectionChangedDelegate != null)) {
                this.m_SelectionChangedDelegate();
            }
        }

        /// <summary>
        /// FontSize and FontBold come back through ref; with no handler they keep whatever the
        /// caller passed in.
        /// </summary>
        public void ResolveDataBind(short layerIndex, short dataIndex, object Feature, ref short FontSize, ref bool FontBold) {
            if ((this.m_ResolveDataBindDelegate != null)) {
                this.m_ResolveDataBindDelegate(layerIndex, dataIndex, Feature, ref FontSize, ref FontBold);
            }
        }

        /// <summary>
        /// The four coordinates and Distance arrive as doubles and are not checked; only
        /// EnableDefault is by ref and can be changed by the handler.
        /// </summary>
        public void ToolUsed(short ToolNum, double x1, double y1, double x2, double y2, double Distance, bool ShiftPressed, bool CtrlPressed, ref bool EnableDefault) {
            if ((this.m_ToolUsedDelegate != null)) {
                this.m_ToolUsedDelegate(ToolNum, x1, y1, x2, y2, Distance, ShiftPressed, CtrlPressed, ref EnableDefault);
            }
        }

        /// <summary>
        /// Data and ErrorFound are ref, so a handler answers by assigning them; Table, ID and
        /// Column are input only.
        /// </summary>
        public void RequestData(string Table, int ID, short Column, ref object Data, ref bool ErrorFound) {
            if ((this.m_RequestDataDelegate != null)) {
                this.m_RequestDataDelegate(Table, ID, Column, ref Data, ref ErrorFound);
            }
        }

        /// <summary>
        /// ExpectedType is by ref, so a handler can overwrite the string the caller reads back.
        /// </summary>
        public void DataMismatch(string Table, int Column, ref string ExpectedType) {
            if ((this.m_DataMismatchDelegate != null)) {
                this.m_DataMismatchDelegate(Table, Column, ref ExpectedType);
            }
        }

        public void MapViewChanged() {
            if ((this.m_MapViewChangedDelegate != null)) {
                this.m_MapViewChangedDelegate();
            }
        }

        public void AnnotationAdded(object AnnotationLayer) {
            if ((this.m_AnnotationAddedDelegate != null)) {
                this.m_AnnotationAddedDelegate(AnnotationLayer);
            }
        }

        /// <summary>
        /// Result is the only ref argument; the handler's final value of it goes back to the
        /// caller.
        /// </summary>
        public void AnnotationChanged(short LayerIndex, object AnnotationLayer, ref bool Result) {
            if ((this.m_AnnotationChangedDelegate != null)) {
                this.m_AnnotationChangedDelegate(LayerIndex, AnnotationLayer, ref Result);
            }
        }

        public void ThemeModifyRequested(object Overlay) {
            if ((this.m_ThemeModifyRequestedDelegate != null)) {
                this.m_ThemeModifyRequestedDelegate(Overlay);
            }
        }

        /// <summary>
        /// Cancel and HdcDC are object parameters passed by value, so a handler that assigns a new
        /// object to them is not seen by the caller; only changes made inside the objects they
        /// refer to are visible.
        /// </summary>
        public void DrawUserLayer(object DrawEnvironment, int x, int y, object Cancel, object HdcDC) {
            if ((this.m_DrawUserLayerDelegate != null)) {
                this.m_DrawUserLayerDelegate(DrawEnvironment, x, y, Cancel, HdcDC);
            }
        }

        /// <summary>
        /// pointsIn and pX are forwarded together without any check that they agree; EnableDefault
        /// is returned by ref.
        /// </summary>
        public void PolyToolUsed(short ToolNum, int pointsIn, object pX, bool ShiftPressed, bool CtrlPressed, ref bool EnableDefault) {
            if ((this.m_PolyToolUsedDelegate != null)) {
                this.m_PolyToolUsedDelegate(ToolNum, pointsIn, pX, ShiftPressed, CtrlPressed, ref EnableDefault);
            }
        }

        /// <summary>
        /// x, y and displayStatus are all by ref, so a handler can change the coordinates and the
        /// flag the caller continues with.
        /// </summary>
        public void MouseWheel(int hWindow, short wheelId, ref float x, ref float y, ref bool displayStatus) {
            if ((this.m_MouseWheelDelegate != null)) {
                this.m_MouseWheelDelegate(hWindow, wheelId, ref x, ref y, ref displayStatus);
            }
        }

        public void MapInitialized() {
            if ((this.m_MapInitializedDelegate != null)) {
                this.m_MapInitializedDelegate();
            }
        }

        /// <summary>
        /// Has the same parameters as ResolveDataBind but goes to its own field, so setting one
        /// delegate does not handle the other event.
        /// </summary>
        public void ResolveDataBindEx(short layerIndex, short dataIndex, object Feature, ref short FontSize, ref bool FontBold) {
            if ((this.m_ResolveDataBindExDelegate != null)) {
                this.m_ResolveDataBindExDelegate(layerIndex, dataIndex, Feature, ref FontSize, ref FontBold);
            }
        }

        public void MapDraw(short LayersAdded) {
            if ((this.m_MapDrawDelegate != null)) {
                this.m_MapDrawDelegate(LayersAdded);
            }
        }

        /// <summary>
        /// Same shape as PolyToolUsed but forwarded through m_AddFeatureToolUsedDelegate, so each
        /// event needs its own handler.
        /// </summary>
        public void AddFeatureToolUsed(short ToolNum, int pointsIn, object pX, bool ShiftPressed, bool CtrlPressed, ref bool EnableDefault) {
            if ((this.m_AddFeatureToolUsedDelegate != null)) {
                this.m_AddFeatureToolUsedDelegate(ToolNum, pointsIn, pX, ShiftPressed, CtrlPressed, ref EnableDefault);
            }
        }

        /// <summary>
        /// Unlike most object arguments here, Labels is typed as MapXLib.Labels; Result comes back
        /// by ref.
        /// </summary>
        public void LabelChanged(short LayerIndex, MapXLib.Labels Labels, ref bool Result) {
            if ((this.m_LabelChangedDelegate != null)) {
                this.m_LabelChangedDelegate(LayerIndex, Labels, ref Result);
            }
        }

        /// <summary>
        /// Being internal, this constructor can only be called from inside the same assembly. Its
        /// assignments repeat the defaults C# already gives these fields, so a new sink forwards no
        /// events until its delegate fields are set.
        /// </summary>
        internal CMapXEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_ClickDelegate = null;
            this.m_DblClickDelegate = null;
            this.m_ErrorDelegate = null;
            this.m_KeyDownDelegate = null;
            this.m_KeyPressDelegate = null;
            this.m_KeyUpDelegate = null;
            this.m_MouseMoveDelegate = null;
            this.m_MouseDownDelegate = null;
            this.m_MouseUpDelegate = null;
            this.m_SelectionChangedDelegate = null;
            this.m_ResolveDataBindDelegate = null;
            this.m_ToolUsedDelegate = null;
            this.m_RequestDataDelegate = null;
            this.m_DataMismatchDelegate = null;
            this.m_MapViewChangedDelegate = null;
            this.m_AnnotationAddedDelegate = null;
            this.m_AnnotationChangedDelegate = null;
            this.m_ThemeModifyRequestedDelegate = null;
            this.m_DrawUserLayerDelegate = null;
            this.m_PolyToolUsedDelegate = null;
            this.m_MouseWheelDelegate = null;
            this.m_MapInitializedDelegate = null;
            this.m_ResolveDataBindExDelegate = null;
            this.m_MapDrawDelegate = null;
            this.m_AddFeatureToolUsedDelegate = null;
            this.m_LabelChangedDelegate = null;
        }
    }
}
#pragma warning restore 1591
