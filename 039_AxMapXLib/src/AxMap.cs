/*
 * Hosts a COM map control on a Windows Forms surface by deriving from AxHost and forwarding calls
 * to the control's CMapX interface. AxHost creates the control from the class id given to the
 * constructor. AttachInterfaces then caches the CMapX interface in the ocx field, CreateSink
 * connects an event sink to the control's CMapXEvents connection point, and DetachSink disconnects
 * it. Every public method and property except BackColor first checks ocx and throws
 * InvalidActiveXStateException while it is null; otherwise it passes its arguments straight
 * through. Events are kept in private delegate fields with synchronized add and remove accessors
 * and are fired through the internal RaiseOn methods.
 */
namespace AxMapXLib
{
    using MapXLib;
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// DefaultEvent makes SelectionChanged the event the designer wires when the control is
    /// double-clicked. The Clsid attribute and the string passed to the base constructor must name
    /// the same class, or the designer and the runtime would create different objects.
    /// </summary>
    [DesignTimeVisible(true), DefaultEvent("SelectionChanged"), AxHost.Clsid("{b06b11b1-ebec-4972-b786-369eb41c18b2}")]
    public class AxMap : AxHost
    {
        /// <summary>
        /// Typed COM interface of the hosted control. It stays null until AttachInterfaces
        /// succeeds, and the null checks in the members below depend on that.
        /// </summary>
        private CMapX ocx;
        /// <summary>
        /// Sink object that CreateSink builds with this wrapper instance and registers for
        /// CMapXEvents. It is null until CreateSink runs, and it is not cleared afterwards.
        /// </summary>
        private AxMapEventMulticaster eventMulticaster;
        /// <summary>
        /// Handle to the connection-point registration made in CreateSink. DetachSink uses it to
        /// disconnect. It is null if CreateSink failed before the cookie was assigned.
        /// </summary>
        private ConnectionPointCookie cookie;
        /// <summary>
        /// Each field from here down backs one event of the same name. A null field means the event
        /// has no subscribers; the add and remove accessors replace the field rather than mutate
        /// it.
        /// </summary>
        private EventHandler ClickEventHandler;
        private EventHandler DblClickHandler;
        private CMapXEvents_ErrorEventHandler ErrorEventHandler;
        private CMapXEvents_KeyDownEventHandler KeyDownEventHandler;
        private CMapXEvents_KeyPressEventHandler KeyPressEventHandler;
        private CMapXEvents_KeyUpEventHandler KeyUpEventHandler;
        private CMapXEvents_MouseMoveEventHandler MouseMoveEventHandler;
        private CMapXEvents_MouseDownEventHandler MouseDownEventHandler;
        private CMapXEvents_MouseUpEventHandler MouseUpEventHandler;
        private EventHandler SelectionChangedEventHandler;
        private CMapXEvents_ResolveDataBindEventHandler ResolveDataBindEventHandler;
        private CMapXEvents_ToolUsedEventHandler ToolUsedEventHandler;
        private CMapXEvents_RequestDataEventHandler RequestDataEventHandler;
        private CMapXEvents_DataMismatchEventHandler DataMismatchEventHandler;
        private EventHandler MapViewChangedEventHandler;
        private CMapXEvents_AnnotationAddedEventHandler AnnotationAddedEventHandler;
        private CMapXEvents_AnnotationChangedEventHandler AnnotationChangedEventHandler;
        private CMapXEvents_ThemeModifyRequestedEventHandler ThemeModifyRequestedEventHandler;
        private CMapXEvents_DrawUserLayerEventHandler DrawUserLayerEventHandler;
        private CMapXEvents_PolyToolUsedEventHandler PolyToolUsedEventHandler;
        private CMapXEvents_MouseWheelEventHandler MouseWheelEventHandler;
        private EventHandler MapInitializedEventHandler;
        private CMapXEvents_ResolveDataBindExEventHandler ResolveDataBindExEventHandler;
        private CMapXEvents_MapDrawEventHandler MapDrawEventHandler;
        private CMapXEvents_AddFeatureToolUsedEventHandler AddFeatureToolUsedEventHandler;
        private CMapXEvents_LabelChangedEventHandler LabelChangedEventHandler;

        /// <summary>
        /// The GUID string has no braces here, while the attribute form does. AxHost parses it to
        /// create the COM object, so it must match the Clsid attribute exactly apart from the
        /// braces.
        /// </summary>
        public AxMap() : base("b06b11b1-ebec-4972-b786-369eb41c18b2")
        {
            // Registers AboutBox with AxHost so that the host's About command calls into the
            // control through this wrapper.
            base.SetAboutBoxDelegate(new AboutBoxDelegate(this.AboutBox));
        }

        /// <summary>
        /// Shows the control's own about box. Like the other members, it cannot be used before the
        /// control has been created and attached.
        /// </summary>
        public virtual void AboutBox()
        {
            // The ocx field is null before AttachInterfaces has run, or when the cast there
            // failed. The exception carries the member name and the invoke kind, so a caller can
            // tell which access was premature.
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("AboutBox", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.AboutBox();
        }

        /// <summary>
        /// The four coordinates go by reference, so the control can overwrite them with the clipped
        /// endpoints. The caller passes variables and reads them back after the call; the returned
        /// bool is whatever the control reports.
        /// </summary>
        public virtual bool ClipLine(ref double x1, ref double y1, ref double x2, ref double y2)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ClipLine", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool retVal = this.ocx.ClipLine(ref x1, ref y1, ref x2, ref y2);
            return retVal;
        }

        /// <summary>
        /// Variant form of ClipLine. Each coordinate is a boxed object passed by reference, so the
        /// control may replace the box; cast the results back after the call.
        /// </summary>
        public virtual bool ClipLineV(ref object x1, ref object y1, ref object x2, ref object y2)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ClipLineV", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool retVal = this.ocx.ClipLineV(ref x1, ref y1, ref x2, ref y2);
            return retVal;
        }

        /// <summary>
        /// Converts one coordinate pair in the direction given by the ConversionConstants value and
        /// returns the control's Point object. The x and y arguments are untyped and are marshalled
        /// as variants.
        /// </summary>
        public virtual MapXLib.Point ConvertCoordP(object x, object y, ConversionConstants direction)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ConvertCoordP", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            MapXLib.Point retVal = this.ocx.ConvertCoordP(x, y, direction);
            return retVal;
        }

        /// <summary>
        /// All four coordinates are by reference. The direction value decides which pair the
        /// control reads and which pair it fills in, so both pairs must be real variables even
        /// though only one is input.
        /// </summary>
        public virtual void ConvertCoordV(ref object screenX, ref object screenY, ref object mapX, ref object mapY, ConversionConstants direction)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ConvertCoordV", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ConvertCoordV(ref screenX, ref screenY, ref mapX, ref mapY, direction);
        }

        /// <summary>
        /// Short overload that supplies only the first three arguments. The remaining optional
        /// parameters of the COM method are passed as omitted values rather than as defaults chosen
        /// here.
        /// </summary>
        public virtual void CreateCustomTool(short toolNumber, ToolTypeConstants type, object cursor)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("CreateCustomTool", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The array must match the full six-parameter signature in order. Type.Missing in the
            // last three slots tells the COM interop layer to treat those arguments as not
            // supplied, so the control applies its own defaults.
            object[] args = new object[] { toolNumber, type, cursor, Type.Missing, Type.Missing, Type.Missing };
            // The method is looked up by name on the CMapX interface type and invoked through
            // reflection. Any exception the control raises arrives wrapped in
            // TargetInvocationException, unlike the six-argument overload, which calls the
            // interface directly. GetMethod would throw AmbiguousMatchException if CMapX ever
            // declared more than one method with this name.
            typeof(CMapX).GetMethod("CreateCustomTool").Invoke(this.ocx, args);
        }

        /// <summary>
        /// Full overload that calls the interface directly. Callers who want the control's defaults
        /// for the cursors or info tips can use the three-argument form instead.
        /// </summary>
        public virtual void CreateCustomTool(short toolNumber, ToolTypeConstants type, object cursor, object shiftCursor, object ctrlCursor, object bInfoTips)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("CreateCustomTool", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.CreateCustomTool(toolNumber, type, cursor, shiftCursor, ctrlCursor, bInfoTips);
        }

        /// <summary>
        /// AxHost override that hooks the wrapper up to the control's outgoing events. Any
        /// exception is caught and discarded. If the connection fails, no event on this class will
        /// fire, and nothing reports the problem.
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                // The sink receives this wrapper instance, which is how incoming COM events can
                // reach the internal RaiseOn methods below.
                this.eventMulticaster = new AxMapEventMulticaster(this);
                // ConnectionPointCookie finds the control's connection point for the CMapXEvents
                // interface and advises the sink on it. It throws if ocx is null or the control
                // does not expose that point; in that case cookie keeps its earlier value.
                this.cookie = new ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(CMapXEvents));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Forwards the string argument unchanged to the control's Die method. No checking or
        /// transformation is done here.
        /// </summary>
        public virtual void Die(string password)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("Die", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Die(password);
        }

        /// <summary>
        /// Returns the control's distance between two coordinate pairs. Any unit conversion or
        /// projection happens inside the control, not in this method.
        /// </summary>
        public virtual double Distance(double x1, double y1, double x2, double y2)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("Distance", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            double retVal = this.ocx.Distance(x1, y1, x2, y2);
            return retVal;
        }

        /// <summary>
        /// AxHost override that undoes CreateSink. If CreateSink never set the cookie, the
        /// Disconnect call throws a NullReferenceException, which the catch discards along with any
        /// COM failure.
        /// </summary>
        protected override void DetachSink()
        {
            try
            {
                this.cookie.Disconnect();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Short ExportMap overload. The width and height are left out so the control uses its own
        /// size for the export.
        /// </summary>
        public virtual void ExportMap(string destination, ExportFormatConstants format)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ExportMap", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Ordered as destination, format, width, height. The two Type.Missing entries stand
            // for the omitted optional size arguments.
            object[] args = new object[] { destination, format, Type.Missing, Type.Missing };
            // Reflection call, as in the short CreateCustomTool overload. Control errors therefore
            // surface as TargetInvocationException with the original exception inside.
            typeof(CMapX).GetMethod("ExportMap").Invoke(this.ocx, args);
        }

        /// <summary>
        /// Full ExportMap overload. Width and height are untyped so they can be marshalled as
        /// variants, and they are passed straight to the interface without checking.
        /// </summary>
        public virtual void ExportMap(string destination, ExportFormatConstants format, object width, object height)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ExportMap", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ExportMap(destination, format, width, height);
        }

        /// <summary>
        /// Passes the coordinate-system code, precision and compression flag through unchanged and
        /// returns the control's success flag.
        /// </summary>
        public virtual bool ExportMapToMTF(string destination, short sMapDataCSys, int lMapDataCSysPrecision, bool bCompressMapData)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ExportMapToMTF", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool retVal = this.ocx.ExportMapToMTF(destination, sMapDataCSys, lMapDataCSysPrecision, bCompressMapData);
            return retVal;
        }

        /// <summary>
        /// AxHost override that runs once the underlying COM object exists. It caches the typed
        /// interface that every forwarding member depends on.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                // The cast asks the COM object for the CMapX interface. If GetOcx or the cast
                // throws, the catch leaves ocx as it was, so the guarded members keep throwing
                // InvalidActiveXStateException.
                this.ocx = (CMapX) base.GetOcx();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the control's GetControl result as a plain int. This wrapper does not interpret
        /// the value.
        /// </summary>
        public virtual int GetControl()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetControl", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.GetControl();
            return retVal;
        }

        /// <summary>
        /// Asks the control whether the coordinate pair falls inside the current view and returns
        /// its answer unchanged.
        /// </summary>
        public virtual bool IsPointVisible(double x, double y)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("IsPointVisible", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool retVal = this.ocx.IsPointVisible(x, y);
            return retVal;
        }

        /// <summary>
        /// One-argument overload, called through reflection so the geoset argument can be filled in
        /// here.
        /// </summary>
        public virtual bool LoadMIProWSAndGST(string workSpace)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("LoadMIProWSAndGST", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // An empty string is supplied as the second argument, matching the two-parameter
            // signature of the interface method.
            object[] args = new object[] { workSpace, "" };
            // MethodInfo.Invoke returns the bool result boxed as object, so the cast unboxes it.
            // Control errors arrive wrapped in TargetInvocationException.
            bool retVal = (bool) typeof(CMapX).GetMethod("LoadMIProWSAndGST").Invoke(this.ocx, args);
            return retVal;
        }

        /// <summary>
        /// Two-argument form that calls the interface directly with both paths the caller supplies.
        /// </summary>
        public virtual bool LoadMIProWSAndGST(string workSpace, string geoSet)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("LoadMIProWSAndGST", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool retVal = this.ocx.LoadMIProWSAndGST(workSpace, geoSet);
            return retVal;
        }

        /// <summary>
        /// Passes the workspace argument through and returns the control's success flag. This
        /// wrapper does not check the argument.
        /// </summary>
        public virtual bool LoadXMLWorkSpace(string xMLWorkSpace)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("LoadXMLWorkSpace", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool retVal = this.ocx.LoadXMLWorkSpace(xMLWorkSpace);
            return retVal;
        }

        /// <summary>
        /// Coordinates are untyped and marshalled as variants. The returned string is the control's
        /// grid reference for that point.
        /// </summary>
        public virtual string MilitaryGridReferenceFromPoint(object x, object y)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("MilitaryGridReferenceFromPoint", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            string retVal = this.ocx.MilitaryGridReferenceFromPoint(x, y);
            return retVal;
        }

        /// <summary>
        /// Parses the reference string and writes the resulting coordinates back through x and y.
        /// Check the returned bool before trusting those values.
        /// </summary>
        public virtual bool MilitaryGridReferenceToPoint(string mGRSPoint, ref double x, ref double y)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("MilitaryGridReferenceToPoint", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool retVal = this.ocx.MilitaryGridReferenceToPoint(mGRSPoint, ref x, ref y);
            return retVal;
        }

        /// <summary>
        /// Variant form of MilitaryGridReferenceToPoint. The x and y boxes may be replaced by the
        /// control.
        /// </summary>
        public virtual bool MilitaryGridReferenceToPointV(string mGRSPoint, ref object x, ref object y)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("MilitaryGridReferenceToPointV", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool retVal = this.ocx.MilitaryGridReferenceToPointV(mGRSPoint, ref x, ref y);
            return retVal;
        }

        /// <summary>
        /// Screen offsets are floats, matching the screen coordinate type used by ConvertCoord.
        /// They are forwarded unchanged.
        /// </summary>
        public virtual void Pan(float screenX, float screenY)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("Pan", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Pan(screenX, screenY);
        }

        /// <summary>
        /// The device context handle is passed as an int, together with the target rectangle's
        /// position and size in the units the control expects.
        /// </summary>
        public virtual void PrintMap(int hDC, int x, int y, int w, int h)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("PrintMap", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.PrintMap(hDC, x, y, w, h);
        }

        /// <summary>
        /// Opens the control's own property page. It is guarded like every other method here.
        /// </summary>
        public virtual void PropertyPage()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("PropertyPage", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.PropertyPage();
        }

        /// <summary>
        /// Declared virtual rather than override, so it hides Control.Refresh. A call made through
        /// a Control or AxHost reference runs the base refresh, not the control's own.
        /// </summary>
        public virtual void Refresh()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("Refresh", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Refresh();
        }

        /// <summary>
        /// Forwards the geoset name and file path to the control, which writes the current map as a
        /// geoset.
        /// </summary>
        public virtual void SaveMapAsGeoset(string name, string fileSpec)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SaveMapAsGeoset", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SaveMapAsGeoset(name, fileSpec);
        }

        /// <summary>
        /// Resizes the control through its own SetSize. This is separate from the Windows Forms
        /// Size and Bounds of the host.
        /// </summary>
        public virtual void SetSize(int width, int height)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetSize", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetSize(width, height);
        }

        /// <summary>
        /// Sets the zoom and the centre coordinates in one call, instead of separate writes to the
        /// Zoom, CenterX and CenterY properties.
        /// </summary>
        public virtual void ZoomTo(double zoom, double x, double y)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ZoomTo", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ZoomTo(zoom, x, y);
        }

        /// <summary>
        /// The Event suffix keeps this separate from the inherited Control.Click. Subscribers here
        /// are fired only through RaiseOnClickEvent, not by Windows Forms click handling.
        /// </summary>
        public event EventHandler ClickEvent
        {
            // Synchronized makes the accessor lock on this instance. All add and remove accessors
            // of this object are therefore serialized against each other.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Combine with a null field returns the new handler itself. Adding the same
                // handler twice makes it run twice. The cast is needed because Combine returns the
                // base Delegate type.
                this.ClickEventHandler = (EventHandler) Delegate.Combine(this.ClickEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                // Remove takes out the last matching occurrence, leaves the field unchanged if the
                // handler was never added, and returns null once the last handler is gone.
                this.ClickEventHandler = (EventHandler) Delegate.Remove(this.ClickEventHandler, value);
            }
        }

        /// <summary>
        /// Named DblClick, which differs from the inherited DoubleClick event. The two are
        /// independent lists.
        /// </summary>
        public event EventHandler DblClick
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.DblClickHandler = (EventHandler) Delegate.Combine(this.DblClickHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.DblClickHandler = (EventHandler) Delegate.Remove(this.DblClickHandler, value);
            }
        }

        /// <summary>
        /// The argument type CMapXEvents_ErrorEvent carries the control's error details to
        /// subscribers.
        /// </summary>
        public event CMapXEvents_ErrorEventHandler Error
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.ErrorEventHandler = (CMapXEvents_ErrorEventHandler) Delegate.Combine(this.ErrorEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.ErrorEventHandler = (CMapXEvents_ErrorEventHandler) Delegate.Remove(this.ErrorEventHandler, value);
            }
        }

        /// <summary>
        /// As with the mouse events below, the Event suffix keeps this list distinct from the
        /// inherited Control.KeyDown.
        /// </summary>
        public event CMapXEvents_KeyDownEventHandler KeyDownEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.KeyDownEventHandler = (CMapXEvents_KeyDownEventHandler) Delegate.Combine(this.KeyDownEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.KeyDownEventHandler = (CMapXEvents_KeyDownEventHandler) Delegate.Remove(this.KeyDownEventHandler, value);
            }
        }

        public event CMapXEvents_KeyPressEventHandler KeyPressEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.KeyPressEventHandler = (CMapXEvents_KeyPressEventHandler) Delegate.Combine(this.KeyPressEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.KeyPressEventHandler = (CMapXEvents_KeyPressEventHandler) Delegate.Remove(this.KeyPressEventHandler, value);
            }
        }

        public event CMapXEvents_KeyUpEventHandler KeyUpEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.KeyUpEventHandler = (CMapXEvents_KeyUpEventHandler) Delegate.Combine(this.KeyUpEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.KeyUpEventHandler = (CMapXEvents_KeyUpEventHandler) Delegate.Remove(this.KeyUpEventHandler, value);
            }
        }

        /// <summary>
        /// Separate from Control.MouseMove. Handlers receive the control's own event-argument type
        /// rather than MouseEventArgs.
        /// </summary>
        public event CMapXEvents_MouseMoveEventHandler MouseMoveEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.MouseMoveEventHandler = (CMapXEvents_MouseMoveEventHandler) Delegate.Combine(this.MouseMoveEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.MouseMoveEventHandler = (CMapXEvents_MouseMoveEventHandler) Delegate.Remove(this.MouseMoveEventHandler, value);
            }
        }

        public event CMapXEvents_MouseDownEventHandler MouseDownEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.MouseDownEventHandler = (CMapXEvents_MouseDownEventHandler) Delegate.Combine(this.MouseDownEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.MouseDownEventHandler = (CMapXEvents_MouseDownEventHandler) Delegate.Remove(this.MouseDownEventHandler, value);
            }
        }

        public event CMapXEvents_MouseUpEventHandler MouseUpEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.MouseUpEventHandler = (CMapXEvents_MouseUpEventHandler) Delegate.Combine(this.MouseUpEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.MouseUpEventHandler = (CMapXEvents_MouseUpEventHandler) Delegate.Remove(this.MouseUpEventHandler, value);
            }
        }

        /// <summary>
        /// Default event of the class, per the attribute on the class. It uses plain EventArgs, so
        /// handlers must query the control for the new selection.
        /// </summary>
        public event EventHandler SelectionChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.SelectionChangedEventHandler = (EventHandler) Delegate.Combine(this.SelectionChangedEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.SelectionChangedEventHandler = (EventHandler) Delegate.Remove(this.SelectionChangedEventHandler, value);
            }
        }

        /// <summary>
        /// ResolveDataBind and ResolveDataBindEx are separate lists with different argument types.
        /// Subscribing to one does not receive the other.
        /// </summary>
        public event CMapXEvents_ResolveDataBindEventHandler ResolveDataBind
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.ResolveDataBindEventHandler = (CMapXEvents_ResolveDataBindEventHandler) Delegate.Combine(this.ResolveDataBindEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.ResolveDataBindEventHandler = (CMapXEvents_ResolveDataBindEventHandler) Delegate.Remove(this.ResolveDataBindEventHandler, value);
            }
        }

        public event CMapXEvents_ToolUsedEventHandler ToolUsed
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.ToolUsedEventHandler = (CMapXEvents_ToolUsedEventHandler) Delegate.Combine(this.ToolUsedEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.ToolUsedEventHandler = (CMapXEvents_ToolUsedEventHandler) Delegate.Remove(this.ToolUsedEventHandler, value);
            }
        }

        /// <summary>
        /// The RequestData argument object is passed to handlers unchanged. Anything a handler
        /// writes into it is visible to whatever raised the event.
        /// </summary>
        public event CMapXEvents_RequestDataEventHandler RequestData
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.RequestDataEventHandler = (CMapXEvents_RequestDataEventHandler) Delegate.Combine(this.RequestDataEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.RequestDataEventHandler = (CMapXEvents_RequestDataEventHandler) Delegate.Remove(this.RequestDataEventHandler, value);
            }
        }

        public event CMapXEvents_DataMismatchEventHandler DataMismatch
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.DataMismatchEventHandler = (CMapXEvents_DataMismatchEventHandler) Delegate.Combine(this.DataMismatchEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.DataMismatchEventHandler = (CMapXEvents_DataMismatchEventHandler) Delegate.Remove(this.DataMismatchEventHandler, value);
            }
        }

        /// <summary>
        /// Plain EventArgs again; handlers read Zoom, CenterX or CenterY to learn the new view.
        /// </summary>
        public event EventHandler MapViewChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.MapViewChangedEventHandler = (EventHandler) Delegate.Combine(this.MapViewChangedEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.MapViewChangedEventHandler = (EventHandler) Delegate.Remove(this.MapViewChangedEventHandler, value);
            }
        }

        public event CMapXEvents_AnnotationAddedEventHandler AnnotationAdded
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.AnnotationAddedEventHandler = (CMapXEvents_AnnotationAddedEventHandler) Delegate.Combine(this.AnnotationAddedEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.AnnotationAddedEventHandler = (CMapXEvents_AnnotationAddedEventHandler) Delegate.Remove(this.AnnotationAddedEventHandler, value);
            }
        }

        public event CMapXEvents_AnnotationChangedEventHandler AnnotationChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.AnnotationChangedEventHandler = (CMapXEvents_AnnotationChangedEventHandler) Delegate.Combine(this.AnnotationChangedEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.AnnotationChangedEventHandler = (CMapXEvents_AnnotationChangedEventHandler) Delegate.Remove(this.AnnotationChangedEventHandler, value);
            }
        }

        public event CMapXEvents_ThemeModifyRequestedEventHandler ThemeModifyRequested
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.ThemeModifyRequestedEventHandler = (CMapXEvents_ThemeModifyRequestedEventHandler) Delegate.Combine(this.ThemeModifyRequestedEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.ThemeModifyRequestedEventHandler = (CMapXEvents_ThemeModifyRequestedEventHandler) Delegate.Remove(this.ThemeModifyRequestedEventHandler, value);
            }
        }

        /// <summary>
        /// Handlers receive the control's DrawUserLayer argument object exactly as it was passed to
        /// RaiseOnDrawUserLayer.
        /// </summary>
        public event CMapXEvents_DrawUserLayerEventHandler DrawUserLayer
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.DrawUserLayerEventHandler = (CMapXEvents_DrawUserLayerEventHandler) Delegate.Combine(this.DrawUserLayerEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.DrawUserLayerEventHandler = (CMapXEvents_DrawUserLayerEventHandler) Delegate.Remove(this.DrawUserLayerEventHandler, value);
            }
        }

        public event CMapXEvents_PolyToolUsedEventHandler PolyToolUsed
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.PolyToolUsedEventHandler = (CMapXEvents_PolyToolUsedEventHandler) Delegate.Combine(this.PolyToolUsedEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.PolyToolUsedEventHandler = (CMapXEvents_PolyToolUsedEventHandler) Delegate.Remove(this.PolyToolUsedEventHandler, value);
            }
        }

        /// <summary>
        /// Separate from Control.MouseWheel and carries the control's own argument type. The
        /// MousewheelSupport property is a separate setting on the control.
        /// </summary>
        public event CMapXEvents_MouseWheelEventHandler MouseWheelEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.MouseWheelEventHandler = (CMapXEvents_MouseWheelEventHandler) Delegate.Combine(this.MouseWheelEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.MouseWheelEventHandler = (CMapXEvents_MouseWheelEventHandler) Delegate.Remove(this.MouseWheelEventHandler, value);
            }
        }

        /// <summary>
        /// Plain EventArgs event. Until the sink has been connected, nothing here can fire.
        /// </summary>
        public event EventHandler MapInitialized
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.MapInitializedEventHandler = (EventHandler) Delegate.Combine(this.MapInitializedEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.MapInitializedEventHandler = (EventHandler) Delegate.Remove(this.MapInitializedEventHandler, value);
            }
        }

        public event CMapXEvents_ResolveDataBindExEventHandler ResolveDataBindEx
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.ResolveDataBindExEventHandler = (CMapXEvents_ResolveDataBindExEventHandler) Delegate.Combine(this.ResolveDataBindExEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.ResolveDataBindExEventHandler = (CMapXEvents_ResolveDataBindExEventHandler) Delegate.Remove(this.ResolveDataBindExEventHandler, value);
            }
        }

        public event CMapXEvents_MapDrawEventHandler MapDraw
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.MapDrawEventHandler = (CMapXEvents_MapDrawEventHandler) Delegate.Combine(this.MapDrawEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.MapDrawEventHandler = (CMapXEvents_MapDrawEventHandler) Delegate.Remove(this.MapDrawEventHandler, value);
            }
        }

        public event CMapXEvents_AddFeatureToolUsedEventHandler AddFeatureToolUsed
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.AddFeatureToolUsedEventHandler = (CMapXEvents_AddFeatureToolUsedEventHandler) Delegate.Combine(this.AddFeatureToolUsedEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.AddFeatureToolUsedEventHandler = (CMapXEvents_AddFeatureToolUsedEventHandler) Delegate.Remove(this.AddFeatureToolUsedEventHandler, value);
            }
        }

        /// <summary>
        /// Last of the event lists. Like the others, it fires only through its matching RaiseOn
        /// method.
        /// </summary>
        public event CMapXEvents_LabelChangedEventHandler LabelChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.LabelChangedEventHandler = (CMapXEvents_LabelChangedEventHandler) Delegate.Combine(this.LabelChangedEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.LabelChangedEventHandler = (CMapXEvents_LabelChangedEventHandler) Delegate.Remove(this.LabelChangedEventHandler, value);
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly can fire the event. With no subscribers nothing
        /// runs. Handlers run in subscription order, and an exception from one stops the rest and
        /// propagates to the caller.
        /// </summary>
        internal void RaiseOnClickEvent(object sender, EventArgs e)
        {
            if (this.ClickEventHandler != null)
            {
                this.ClickEventHandler(sender, e);
            }
        }

        /// <summary>
        /// The same pattern holds for every RaiseOn method below: the null test skips the call when
        /// there are no subscribers, and sender and arguments are passed through unchanged.
        /// </summary>
        internal void RaiseOnDblClick(object sender, EventArgs e)
        {
            if (this.DblClickHandler != null)
            {
                this.DblClickHandler(sender, e);
            }
        }

        /// <summary>
        /// The error argument object is handed to every subscriber as the same instance, so changes
        /// one handler makes are seen by later ones.
        /// </summary>
        internal void RaiseOnError(object sender, CMapXEvents_ErrorEvent e)
        {
            if (this.ErrorEventHandler != null)
            {
                this.ErrorEventHandler(sender, e);
            }
        }

        internal void RaiseOnKeyDownEvent(object sender, CMapXEvents_KeyDownEvent e)
        {
            if (this.KeyDownEventHandler != null)
            {
                this.KeyDownEventHandler(sender, e);
            }
        }

        internal void RaiseOnKeyPressEvent(object sender, CMapXEvents_KeyPressEvent e)
        {
            if (this.KeyPressEventHandler != null)
            {
                this.KeyPressEventHandler(sender, e);
            }
        }

        internal void RaiseOnKeyUpEvent(object sender, CMapXEvents_KeyUpEvent e)
        {
            if (this.KeyUpEventHandler != null)
            {
                this.KeyUpEventHandler(sender, e);
            }
        }

        /// <summary>
        /// Mouse move can be raised often. Each call invokes the whole handler list synchronously
        /// on the caller's thread.
        /// </summary>
        internal void RaiseOnMouseMoveEvent(object sender, CMapXEvents_MouseMoveEvent e)
        {
            if (this.MouseMoveEventHandler != null)
            {
                this.MouseMoveEventHandler(sender, e);
            }
        }

        internal void RaiseOnMouseDownEvent(object sender, CMapXEvents_MouseDownEvent e)
        {
            if (this.MouseDownEventHandler != null)
            {
                this.MouseDownEventHandler(sender, e);
            }
        }

        internal void RaiseOnMouseUpEvent(object sender, CMapXEvents_MouseUpEvent e)
        {
            if (this.MouseUpEventHandler != null)
            {
                this.MouseUpEventHandler(sender, e);
            }
        }

        internal void RaiseOnSelectionChanged(object sender, EventArgs e)
        {
            if (this.SelectionChangedEventHandler != null)
            {
                this.SelectionChangedEventHandler(sender, e);
            }
        }

        internal void RaiseOnResolveDataBind(object sender, CMapXEvents_ResolveDataBindEvent e)
        {
            if (this.ResolveDataBindEventHandler != null)
            {
                this.ResolveDataBindEventHandler(sender, e);
            }
        }

        internal void RaiseOnToolUsed(object sender, CMapXEvents_ToolUsedEvent e)
        {
            if (this.ToolUsedEventHandler != null)
            {
                this.ToolUsedEventHandler(sender, e);
            }
        }

        /// <summary>
        /// Subscribers share one RequestData argument instance and are invoked in the order they
        /// were added.
        /// </summary>
        internal void RaiseOnRequestData(object sender, CMapXEvents_RequestDataEvent e)
        {
            if (this.RequestDataEventHandler != null)
            {
                this.RequestDataEventHandler(sender, e);
            }
        }

        internal void RaiseOnDataMismatch(object sender, CMapXEvents_DataMismatchEvent e)
        {
            if (this.DataMismatchEventHandler != null)
            {
                this.DataMismatchEventHandler(sender, e);
            }
        }

        internal void RaiseOnMapViewChanged(object sender, EventArgs e)
        {
            if (this.MapViewChangedEventHandler != null)
            {
                this.MapViewChangedEventHandler(sender, e);
            }
        }

        internal void RaiseOnAnnotationAdded(object sender, CMapXEvents_AnnotationAddedEvent e)
        {
            if (this.AnnotationAddedEventHandler != null)
            {
                this.AnnotationAddedEventHandler(sender, e);
            }
        }

        internal void RaiseOnAnnotationChanged(object sender, CMapXEvents_AnnotationChangedEvent e)
        {
            if (this.AnnotationChangedEventHandler != null)
            {
                this.AnnotationChangedEventHandler(sender, e);
            }
        }

        internal void RaiseOnThemeModifyRequested(object sender, CMapXEvents_ThemeModifyRequestedEvent e)
        {
            if (this.ThemeModifyRequestedEventHandler != null)
            {
                this.ThemeModifyRequestedEventHandler(sender, e);
            }
        }

        internal void RaiseOnDrawUserLayer(object sender, CMapXEvents_DrawUserLayerEvent e)
        {
            if (this.DrawUserLayerEventHandler != null)
            {
                this.DrawUserLayerEventHandler(sender, e);
            }
        }

        internal void RaiseOnPolyToolUsed(object sender, CMapXEvents_PolyToolUsedEvent e)
        {
            if (this.PolyToolUsedEventHandler != null)
            {
                this.PolyToolUsedEventHandler(sender, e);
            }
        }

        internal void RaiseOnMouseWheelEvent(object sender, CMapXEvents_MouseWheelEvent e)
        {
            if (this.MouseWheelEventHandler != null)
            {
                this.MouseWheelEventHandler(sender, e);
            }
        }

        /// <summary>
        /// Fires the MapInitialized subscribers with whatever sender and EventArgs the caller
        /// supplies.
        /// </summary>
        internal void RaiseOnMapInitialized(object sender, EventArgs e)
        {
            if (this.MapInitializedEventHandler != null)
            {
                this.MapInitializedEventHandler(sender, e);
            }
        }

        internal void RaiseOnResolveDataBindEx(object sender, CMapXEvents_ResolveDataBindExEvent e)
        {
            if (this.ResolveDataBindExEventHandler != null)
            {
                this.ResolveDataBindExEventHandler(sender, e);
            }
        }

        internal void RaiseOnMapDraw(object sender, CMapXEvents_MapDrawEvent e)
        {
            if (this.MapDrawEventHandler != null)
            {
                this.MapDrawEventHandler(sender, e);
            }
        }

        internal void RaiseOnAddFeatureToolUsed(object sender, CMapXEvents_AddFeatureToolUsedEvent e)
        {
            if (this.AddFeatureToolUsedEventHandler != null)
            {
                this.AddFeatureToolUsedEventHandler(sender, e);
            }
        }

        /// <summary>
        /// Final raise method. No event here checks ocx, so raising works whether or not the
        /// control is attached.
        /// </summary>
        internal void RaiseOnLabelChanged(object sender, CMapXEvents_LabelChangedEvent e)
        {
            if (this.LabelChangedEventHandler != null)
            {
                this.LabelChangedEventHandler(sender, e);
            }
        }

        /// <summary>
        /// Typed form of the coordinate conversion: screen values are floats and map values are
        /// doubles. All four go by reference, and the direction decides which pair is filled in.
        /// </summary>
        public virtual void ConvertCoord(ref float screenX, ref float screenY, ref double mapX, ref double mapY, ConversionConstants direction)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("ConvertCoord", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ConvertCoord(ref screenX, ref screenY, ref mapX, ref mapY, direction);
        }

        /// <summary>
        /// DesignerSerializationVisibility.Hidden keeps the designer from writing this value into
        /// generated code. DispId ties the property to the control's dispatch member. The same
        /// attributes recur on the properties below.
        /// </summary>
        [DispId(60), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool PanAnimationLayer
        {
            // Property getters throw with the PropertyGet kind and setters with PropertySet, so
            // the exception also shows the direction of the access.
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("PanAnimationLayer", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PanAnimationLayer;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("PanAnimationLayer", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PanAnimationLayer = value;
            }
        }

        /// <summary>
        /// The string is passed to and from the control unchanged; any loading that follows a
        /// change happens inside the control.
        /// </summary>
        [DispId(10), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string GeoSet
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("GeoSet", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.GeoSet;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("GeoSet", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.GeoSet = value;
            }
        }

        /// <summary>
        /// Plain int forwarded in both directions without range checks.
        /// </summary>
        [DispId(50), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int DefaultConversionResolution
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("DefaultConversionResolution", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DefaultConversionResolution;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("DefaultConversionResolution", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DefaultConversionResolution = value;
            }
        }

        /// <summary>
        /// Read-only collection, hidden from the property grid by Browsable(false). The returned
        /// object is the control's own collection, not a copy made here.
        /// </summary>
        [DispId(3), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual MapXLib.Annotations Annotations
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("Annotations", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Annotations;
            }
        }

        /// <summary>
        /// Boolean flag forwarded unchanged in both directions.
        /// </summary>
        [DispId(6), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool AutoRedraw
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AutoRedraw", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AutoRedraw;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AutoRedraw", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AutoRedraw = value;
            }
        }

        /// <summary>
        /// Typed with the library's AreaUnitConstants enumeration, so only values of that enum type
        /// can be assigned from C#.
        /// </summary>
        [DispId(28), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual MapXLib.AreaUnitConstants AreaUnit
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AreaUnit", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AreaUnit;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AreaUnit", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AreaUnit = value;
            }
        }

        /// <summary>
        /// Overrides Control.BackColor and bridges it to the control's OLE colour. DispId -501 is
        /// the standard dispatch id for a back colour, and ComAliasName marks the COM side as an
        /// unsigned 32-bit value.
        /// </summary>
        [Browsable(true), ComAliasName("System.UInt32"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(-501)]
        public override System.Drawing.Color BackColor
        {
            get
            {
                // Falls back to the Windows Forms value when the control is not attached, or when
                // PropsValid reports the control's properties as not yet usable; otherwise it
                // converts the control's OLE colour to a Color.
                return ((this.ocx != null) ? (this.PropsValid() ? AxHost.GetColorFromOleColor(this.ocx.BackColor) : base.BackColor) : base.BackColor);
            }
            set
            {
                // The base value is stored first, so the colour is kept even while ocx is null and
                // can be read back through the fallback path of the getter.
                base.BackColor = value;
                if (this.ocx != null)
                {
                    // The conversion packs red into the low byte. For example, Color.FromArgb(10,
                    // 20, 30) becomes 10 + 20×256 + 30×65536 = 1971210, or 0x1E140A.
                    this.ocx.BackColor = AxHost.GetOleColorFromColor(value);
                }
            }
        }

        /// <summary>
        /// The control's own window handle as an int. DispId -515 is the standard dispatch id for
        /// hWnd. It is separate from Control.Handle and is hidden from the property grid.
        /// </summary>
        [DispId(-515), ComAliasName("System.Int32"), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int hWnd
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("hWnd", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.hWnd;
            }
        }

        /// <summary>
        /// A short is forwarded unchanged. Values outside the short range cannot be passed at all.
        /// </summary>
        [DispId(14), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual short MaxSearchTime
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("MaxSearchTime", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.MaxSearchTime;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("MaxSearchTime", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.MaxSearchTime = value;
            }
        }

        /// <summary>
        /// String forwarded in both directions. The wrapper does not load or validate what it
        /// names.
        /// </summary>
        [DispId(62), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string MouseIcon
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("MouseIcon", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.MouseIcon;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("MouseIcon", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.MouseIcon = value;
            }
        }

        /// <summary>
        /// Uses the library's ToolConstants enum. Ids made with CreateCustomTool are short values,
        /// so a cast may be needed to assign one here.
        /// </summary>
        [DispId(20), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual MapXLib.ToolConstants CurrentTool
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("CurrentTool", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CurrentTool;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("CurrentTool", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.CurrentTool = value;
            }
        }

        /// <summary>
        /// Enum-typed pointer setting forwarded to the control. It is separate from the Windows
        /// Forms Cursor property.
        /// </summary>
        [DispId(21), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual MapXLib.CursorConstants MousePointer
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("MousePointer", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.MousePointer;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("MousePointer", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.MousePointer = value;
            }
        }

        /// <summary>
        /// Controls the control's own wheel handling, which is reported through MouseWheelEvent
        /// rather than Control.MouseWheel.
        /// </summary>
        [DispId(51), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual MapXLib.MousewheelSupportConstants MousewheelSupport
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("MousewheelSupport", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.MousewheelSupport;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("MousewheelSupport", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.MousewheelSupport = value;
            }
        }

        /// <summary>
        /// Double forwarded in both directions. ZoomTo sets this together with the centre in one
        /// call.
        /// </summary>
        [DispId(7), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual double Zoom
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("Zoom", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Zoom;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("Zoom", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Zoom = value;
            }
        }

        /// <summary>
        /// CenterX and CenterY are separate properties, so setting both means two calls to the
        /// control.
        /// </summary>
        [DispId(8), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual double CenterX
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("CenterX", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CenterX;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("CenterX", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.CenterX = value;
            }
        }

        [DispId(9), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual double CenterY
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("CenterY", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CenterY;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("CenterY", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.CenterY = value;
            }
        }

        /// <summary>
        /// Maps to the control's Bounds. It is renamed because Control.Bounds, with a different
        /// type, is already inherited by this class.
        /// </summary>
        [Browsable(false), DispId(29), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual MapXLib.Rectangle CtlBounds
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("CtlBounds", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Bounds;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("CtlBounds", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Bounds = value;
            }
        }

        /// <summary>
        /// Coordinate system object shared with the control. Reading returns the control's object,
        /// and setting hands the given object to it.
        /// </summary>
        [DispId(30), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual MapXLib.CoordSys DisplayCoordSys
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("DisplayCoordSys", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DisplayCoordSys;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("DisplayCoordSys", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DisplayCoordSys = value;
            }
        }

        /// <summary>
        /// Typed as the library's IRowCursor and forwarded both ways unchanged.
        /// </summary>
        [DispId(4), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual IRowCursor Dataset
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("Dataset", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Dataset;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("Dataset", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Dataset = value;
            }
        }

        /// <summary>
        /// Read-only collection returned straight from the control.
        /// </summary>
        [DispId(22), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual MapXLib.DataSets DataSets
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("DataSets", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DataSets;
            }
        }

        /// <summary>
        /// String forwarded both ways. It works together with Dataset and DataSetTheme on the
        /// control side.
        /// </summary>
        [DispId(1), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string DataSetGeoField
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("DataSetGeoField", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DataSetGeoField;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("DataSetGeoField", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DataSetGeoField = value;
            }
        }

        /// <summary>
        /// Enum-typed theme kind, forwarded unchanged.
        /// </summary>
        [DispId(19), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual MapXLib.ThemeTypeConstants DataSetTheme
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("DataSetTheme", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DataSetTheme;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("DataSetTheme", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DataSetTheme = value;
            }
        }

        /// <summary>
        /// Boolean flag forwarded unchanged in both directions.
        /// </summary>
        [DispId(72), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool DynamicSelectionSupport
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("DynamicSelectionSupport", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DynamicSelectionSupport;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("DynamicSelectionSupport", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DynamicSelectionSupport = value;
            }
        }

        /// <summary>
        /// Style object exchanged with the control as is. It is hidden from the property grid like
        /// the other object-valued properties.
        /// </summary>
        [Browsable(false), DispId(17), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Style DefaultStyle
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("DefaultStyle", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DefaultStyle;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("DefaultStyle", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DefaultStyle = value;
            }
        }

        /// <summary>
        /// Forwards the control's _Unused property in both directions.
        /// </summary>
        [DispId(66), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int _Unused
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("_Unused", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx._Unused;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("_Unused", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx._Unused = value;
            }
        }

        /// <summary>
        /// Boolean forwarded unchanged; it sits beside the ExportMap methods on the control.
        /// </summary>
        [DispId(32), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool ExportSelection
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ExportSelection", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ExportSelection;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ExportSelection", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ExportSelection = value;
            }
        }

        /// <summary>
        /// Int forwarded unchanged, with no range checks here.
        /// </summary>
        [DispId(67), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int CheckEscapeKeyInterval
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("CheckEscapeKeyInterval", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CheckEscapeKeyInterval;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("CheckEscapeKeyInterval", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.CheckEscapeKeyInterval = value;
            }
        }

        /// <summary>
        /// Style object returned or assigned directly, like DefaultStyle.
        /// </summary>
        [Browsable(false), DispId(33), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual MapXLib.Style SelectionStyle
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("SelectionStyle", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.SelectionStyle;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("SelectionStyle", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.SelectionStyle = value;
            }
        }

        /// <summary>
        /// Read-only collection taken straight from the control.
        /// </summary>
        [Browsable(false), DispId(27), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Geosets Geosets
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("Geosets", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Geosets;
            }
        }

        /// <summary>
        /// Read-only collection returned by the control. Changes made through it act on the
        /// control's own layers.
        /// </summary>
        [Browsable(false), DispId(5), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Layers Layers
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("Layers", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Layers;
            }
        }

        /// <summary>
        /// Separate from DisplayCoordSys. The two properties read and write different members of
        /// the control.
        /// </summary>
        [Browsable(false), DispId(31), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual CoordSys NumericCoordSys
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("NumericCoordSys", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.NumericCoordSys;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("NumericCoordSys", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.NumericCoordSys = value;
            }
        }

        /// <summary>
        /// Boolean forwarded unchanged in both directions.
        /// </summary>
        [DispId(58), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool WaitCursorEnabled
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("WaitCursorEnabled", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.WaitCursorEnabled;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("WaitCursorEnabled", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.WaitCursorEnabled = value;
            }
        }

        /// <summary>
        /// Enum-typed unit forwarded to the control. It sits beside AreaUnit and PaperUnit, which
        /// have their own enums.
        /// </summary>
        [DispId(25), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual MapXLib.MapUnitConstants MapUnit
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("MapUnit", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.MapUnit;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("MapUnit", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.MapUnit = value;
            }
        }

        /// <summary>
        /// Read-only float. It has no setter; use SetSize to change the control's size.
        /// </summary>
        [DispId(54), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual float MapScreenHeight
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("MapScreenHeight", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.MapScreenHeight;
            }
        }

        /// <summary>
        /// Read-only companion to MapScreenHeight, with the same float type.
        /// </summary>
        [DispId(53), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual float MapScreenWidth
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("MapScreenWidth", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.MapScreenWidth;
            }
        }

        /// <summary>
        /// Enum-typed unit forwarded unchanged. The MapPaperHeight and MapPaperWidth values come
        /// from the control.
        /// </summary>
        [DispId(15), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual MapXLib.PaperUnitConstants PaperUnit
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("PaperUnit", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PaperUnit;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("PaperUnit", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PaperUnit = value;
            }
        }

        /// <summary>
        /// String forwarded in both directions without checks.
        /// </summary>
        [DispId(18), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string GeoDictionary
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("GeoDictionary", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.GeoDictionary;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("GeoDictionary", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.GeoDictionary = value;
            }
        }

        /// <summary>
        /// Read-only double taken from the control.
        /// </summary>
        [DispId(11), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual double GeoSetWidth
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("GeoSetWidth", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.GeoSetWidth;
            }
        }

        /// <summary>
        /// Read-only; the value comes from the control and cannot be set through this wrapper.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(12)]
        public virtual double MapPaperHeight
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("MapPaperHeight", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.MapPaperHeight;
            }
        }

        /// <summary>
        /// Read-only companion to MapPaperHeight.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(13)]
        public virtual double MapPaperWidth
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("MapPaperWidth", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.MapPaperWidth;
            }
        }

        /// <summary>
        /// Boolean used alongside MatchThreshold on the control side. Both are forwarded unchanged.
        /// </summary>
        [DispId(52), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool MatchNumericFields
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("MatchNumericFields", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.MatchNumericFields;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("MatchNumericFields", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.MatchNumericFields = value;
            }
        }

        /// <summary>
        /// A short is forwarded unchanged; this wrapper does no range checking.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(57)]
        public virtual short MatchThreshold
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("MatchThreshold", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.MatchThreshold;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("MatchThreshold", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.MatchThreshold = value;
            }
        }

        /// <summary>
        /// Double forwarded unchanged in both directions.
        /// </summary>
        [DispId(26), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual double Rotation
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("Rotation", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Rotation;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("Rotation", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Rotation = value;
            }
        }

        /// <summary>
        /// Read-only object for the control's title. TitleText is the separate string property
        /// below.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(23)]
        public virtual Title Title
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("Title", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Title;
            }
        }

        /// <summary>
        /// String forwarded both ways, independent of the Title object above.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(24)]
        public virtual string TitleText
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("TitleText", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.TitleText;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("TitleText", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.TitleText = value;
            }
        }

        /// <summary>
        /// Boolean forwarded unchanged.
        /// </summary>
        [DispId(16), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool PreferCompactLegends
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("PreferCompactLegends", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PreferCompactLegends;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("PreferCompactLegends", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PreferCompactLegends = value;
            }
        }

        /// <summary>
        /// Read-only string reported by the control itself, not by this assembly.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(2)]
        public virtual string Version
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("Version", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Version;
            }
        }

        /// <summary>
        /// Int forwarded unchanged in both directions.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(55)]
        public virtual int RedrawInterval
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("RedrawInterval", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.RedrawInterval;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("RedrawInterval", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.RedrawInterval = value;
            }
        }

        /// <summary>
        /// String forwarded unchanged; any parsing is left to the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(56)]
        public virtual string SearchPath
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("SearchPath", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.SearchPath;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("SearchPath", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.SearchPath = value;
            }
        }

        /// <summary>
        /// Works together with SnapTolerance on the control side; each is forwarded separately.
        /// </summary>
        [DispId(70), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool SnapToNodeSupport
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("SnapToNodeSupport", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.SnapToNodeSupport;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("SnapToNodeSupport", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.SnapToNodeSupport = value;
            }
        }

        /// <summary>
        /// A short is forwarded unchanged.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(71)]
        public virtual short SnapTolerance
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("SnapTolerance", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.SnapTolerance;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("SnapTolerance", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.SnapTolerance = value;
            }
        }

        /// <summary>
        /// Flag forwarded unchanged. The bInfoTips argument of CreateCustomTool is passed on its
        /// own and is not this property.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(63)]
        public virtual bool InfotipSupport
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("InfotipSupport", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.InfotipSupport;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("InfotipSupport", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.InfotipSupport = value;
            }
        }

        /// <summary>
        /// Int forwarded unchanged; this wrapper applies no range checks.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(61)]
        public virtual int InfotipPopupDelay
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("InfotipPopupDelay", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.InfotipPopupDelay;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("InfotipPopupDelay", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.InfotipPopupDelay = value;
            }
        }

        /// <summary>
        /// Read-only factory object returned straight from the control.
        /// </summary>
        [DispId(49), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual MapXLib.FeatureFactory FeatureFactory
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("FeatureFactory", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.FeatureFactory;
            }
        }

        /// <summary>
        /// Exposed as a short rather than an enum, so any short value can be assigned and is passed
        /// straight through.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(65)]
        public virtual short FeatureEditMode
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("FeatureEditMode", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.FeatureEditMode;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("FeatureEditMode", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FeatureEditMode = value;
            }
        }

        /// <summary>
        /// Boolean forwarded unchanged.
        /// </summary>
        [DispId(69), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool ReuseEquivalentOnRestore
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ReuseEquivalentOnRestore", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ReuseEquivalentOnRestore;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("ReuseEquivalentOnRestore", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ReuseEquivalentOnRestore = value;
            }
        }

        /// <summary>
        /// Last forwarded property. It is guarded with the same null check and exception kinds as
        /// the others.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(76)]
        public virtual bool EditableLabels
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("EditableLabels", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.EditableLabels;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("EditableLabels", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.EditableLabels = value;
            }
        }
    }
}
