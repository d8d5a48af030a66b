// The event arguments, handler delegates and the event sink of the AxMap host: the sink
// receives the control's CMapXEvents calls and raises them as AxMap events; values the
// handlers change in a by-ref argument go back to the control.
namespace AxMapXLib
{
    using System;
    using MapXLib;

    public class CMapXEvents_ErrorEvent
    {
        public short number;
        public string description;
        public int scode;
        public string source;
        public string helpFile;
        public int helpContext;
        public bool cancelDisplay;

        public CMapXEvents_ErrorEvent(short number, string description, int scode, string source, string helpFile, int helpContext, bool cancelDisplay)
        {
            this.number = number;
            this.description = description;
            this.scode = scode;
            this.source = source;
            this.helpFile = helpFile;
            this.helpContext = helpContext;
            this.cancelDisplay = cancelDisplay;
        }
    }

    public delegate void CMapXEvents_ErrorEventHandler(object sender, CMapXEvents_ErrorEvent e);

    public class CMapXEvents_KeyDownEvent
    {
        public short keyCode;
        public short shift;

        public CMapXEvents_KeyDownEvent(short keyCode, short shift)
        {
            this.keyCode = keyCode;
            this.shift = shift;
        }
    }

    public delegate void CMapXEvents_KeyDownEventHandler(object sender, CMapXEvents_KeyDownEvent e);

    public class CMapXEvents_KeyPressEvent
    {
        public short keyAscii;

        public CMapXEvents_KeyPressEvent(short keyAscii)
        {
            this.keyAscii = keyAscii;
        }
    }

    public delegate void CMapXEvents_KeyPressEventHandler(object sender, CMapXEvents_KeyPressEvent e);

    public class CMapXEvents_KeyUpEvent
    {
        public short keyCode;
        public short shift;

        public CMapXEvents_KeyUpEvent(short keyCode, short shift)
        {
            this.keyCode = keyCode;
            this.shift = shift;
        }
    }

    public delegate void CMapXEvents_KeyUpEventHandler(object sender, CMapXEvents_KeyUpEvent e);

    public class CMapXEvents_MouseMoveEvent
    {
        public short button;
        public short shift;
        public float x;
        public float y;

        public CMapXEvents_MouseMoveEvent(short button, short shift, float x, float y)
        {
            this.button = button;
            this.shift = shift;
            this.x = x;
            this.y = y;
        }
    }

    public delegate void CMapXEvents_MouseMoveEventHandler(object sender, CMapXEvents_MouseMoveEvent e);

    public class CMapXEvents_MouseDownEvent
    {
        public short button;
        public short shift;
        public float x;
        public float y;

        public CMapXEvents_MouseDownEvent(short button, short shift, float x, float y)
        {
            this.button = button;
            this.shift = shift;
            this.x = x;
            this.y = y;
        }
    }

    public delegate void CMapXEvents_MouseDownEventHandler(object sender, CMapXEvents_MouseDownEvent e);

    public class CMapXEvents_MouseUpEvent
    {
        public short button;
        public short shift;
        public float x;
        public float y;

        public CMapXEvents_MouseUpEvent(short button, short shift, float x, float y)
        {
            this.button = button;
            this.shift = shift;
            this.x = x;
            this.y = y;
        }
    }

    public delegate void CMapXEvents_MouseUpEventHandler(object sender, CMapXEvents_MouseUpEvent e);

    public class CMapXEvents_ResolveDataBindEvent
    {
        public short flag;
        public short numMatches;
        public object matches;
        public short choice;
        public bool cancel;

        public CMapXEvents_ResolveDataBindEvent(short flag, short numMatches, object matches, short choice, bool cancel)
        {
            this.flag = flag;
            this.numMatches = numMatches;
            this.matches = matches;
            this.choice = choice;
            this.cancel = cancel;
        }
    }

    public delegate void CMapXEvents_ResolveDataBindEventHandler(object sender, CMapXEvents_ResolveDataBindEvent e);

    public class CMapXEvents_ToolUsedEvent
    {
        public short toolNum;
        public double x1;
        public double y1;
        public double x2;
        public double y2;
        public double distance;
        public bool shift;
        public bool ctrl;
        public bool enableDefault;

        public CMapXEvents_ToolUsedEvent(short toolNum, double x1, double y1, double x2, double y2, double distance, bool shift, bool ctrl, bool enableDefault)
        {
            this.toolNum = toolNum;
            this.x1 = x1;
            this.y1 = y1;
            this.x2 = x2;
            this.y2 = y2;
            this.distance = distance;
            this.shift = shift;
            this.ctrl = ctrl;
            this.enableDefault = enableDefault;
        }
    }

    public delegate void CMapXEvents_ToolUsedEventHandler(object sender, CMapXEvents_ToolUsedEvent e);

    public class CMapXEvents_RequestDataEvent
    {
        public string dataSetName;
        public int row;
        public short field;
        public object value;
        public bool done;

        public CMapXEvents_RequestDataEvent(string dataSetName, int row, short field, object value, bool done)
        {
            this.dataSetName = dataSetName;
            this.row = row;
            this.field = field;
            this.value = value;
            this.done = done;
        }
    }

    public delegate void CMapXEvents_RequestDataEventHandler(object sender, CMapXEvents_RequestDataEvent e);

    public class CMapXEvents_DataMismatchEvent
    {
        public string dataSetName;
        public int row;
        public string geoFieldValue;

        public CMapXEvents_DataMismatchEvent(string dataSetName, int row, string geoFieldValue)
        {
            this.dataSetName = dataSetName;
            this.row = row;
            this.geoFieldValue = geoFieldValue;
        }
    }

    public delegate void CMapXEvents_DataMismatchEventHandler(object sender, CMapXEvents_DataMismatchEvent e);

    public class CMapXEvents_AnnotationAddedEvent
    {
        public object annotation;

        public CMapXEvents_AnnotationAddedEvent(object annotation)
        {
            this.annotation = annotation;
        }
    }

    public delegate void CMapXEvents_AnnotationAddedEventHandler(object sender, CMapXEvents_AnnotationAddedEvent e);

    public class CMapXEvents_AnnotationChangedEvent
    {
        public short changeType;
        public object annotation;
        public bool enableDefault;

        public CMapXEvents_AnnotationChangedEvent(short changeType, object annotation, bool enableDefault)
        {
            this.changeType = changeType;
            this.annotation = annotation;
            this.enableDefault = enableDefault;
        }
    }

    public delegate void CMapXEvents_AnnotationChangedEventHandler(object sender, CMapXEvents_AnnotationChangedEvent e);

    public class CMapXEvents_ThemeModifyRequestedEvent
    {
        public object theme;

        public CMapXEvents_ThemeModifyRequestedEvent(object theme)
        {
            this.theme = theme;
        }
    }

    public delegate void CMapXEvents_ThemeModifyRequestedEventHandler(object sender, CMapXEvents_ThemeModifyRequestedEvent e);

    public class CMapXEvents_DrawUserLayerEvent
    {
        public object layer;
        public int hOutputDC;
        public int hAttributeDC;
        public object rectFull;
        public object rectInvalid;

        public CMapXEvents_DrawUserLayerEvent(object layer, int hOutputDC, int hAttributeDC, object rectFull, object rectInvalid)
        {
            this.layer = layer;
            this.hOutputDC = hOutputDC;
            this.hAttributeDC = hAttributeDC;
            this.rectFull = rectFull;
            this.rectInvalid = rectInvalid;
        }
    }

    public delegate void CMapXEvents_DrawUserLayerEventHandler(object sender, CMapXEvents_DrawUserLayerEvent e);

    public class CMapXEvents_PolyToolUsedEvent
    {
        public short toolNum;
        public int flags;
        public object points;
        public bool bShift;
        public bool bCtrl;
        public bool enableDefault;

        public CMapXEvents_PolyToolUsedEvent(short toolNum, int flags, object points, bool bShift, bool bCtrl, bool enableDefault)
        {
            this.toolNum = toolNum;
            this.flags = flags;
            this.points = points;
            this.bShift = bShift;
            this.bCtrl = bCtrl;
            this.enableDefault = enableDefault;
        }
    }

    public delegate void CMapXEvents_PolyToolUsedEventHandler(object sender, CMapXEvents_PolyToolUsedEvent e);

    public class CMapXEvents_MouseWheelEvent
    {
        public int flags;
        public short zDelta;
        public float x;
        public float y;
        public bool enableDefault;

        public CMapXEvents_MouseWheelEvent(int flags, short zDelta, float x, float y, bool enableDefault)
        {
            this.flags = flags;
            this.zDelta = zDelta;
            this.x = x;
            this.y = y;
            this.enableDefault = enableDefault;
        }
    }

    public delegate void CMapXEvents_MouseWheelEventHandler(object sender, CMapXEvents_MouseWheelEvent e);

    public class CMapXEvents_ResolveDataBindExEvent
    {
        public short flag;
        public short numMatches;
        public object matches;
        public short choice;
        public bool cancel;

        public CMapXEvents_ResolveDataBindExEvent(short flag, short numMatches, object matches, short choice, bool cancel)
        {
            this.flag = flag;
            this.numMatches = numMatches;
            this.matches = matches;
            this.choice = choice;
            this.cancel = cancel;
        }
    }

    public delegate void CMapXEvents_ResolveDataBindExEventHandler(object sender, CMapXEvents_ResolveDataBindExEvent e);

    public class CMapXEvents_MapDrawEvent
    {
        public short flag;

        public CMapXEvents_MapDrawEvent(short flag)
        {
            this.flag = flag;
        }
    }

    public delegate void CMapXEvents_MapDrawEventHandler(object sender, CMapXEvents_MapDrawEvent e);

    public class CMapXEvents_AddFeatureToolUsedEvent
    {
        public short toolNum;
        public int flags;
        public object feature;
        public bool bShift;
        public bool bCtrl;
        public bool enableDefault;

        public CMapXEvents_AddFeatureToolUsedEvent(short toolNum, int flags, object feature, bool bShift, bool bCtrl, bool enableDefault)
        {
            this.toolNum = toolNum;
            this.flags = flags;
            this.feature = feature;
            this.bShift = bShift;
            this.bCtrl = bCtrl;
            this.enableDefault = enableDefault;
        }
    }

    public delegate void CMapXEvents_AddFeatureToolUsedEventHandler(object sender, CMapXEvents_AddFeatureToolUsedEvent e);

    public class CMapXEvents_LabelChangedEvent
    {
        public short changeType;
        public Labels changingLabels;
        public bool enableDefault;

        public CMapXEvents_LabelChangedEvent(short changeType, Labels changingLabels, bool enableDefault)
        {
            this.changeType = changeType;
            this.changingLabels = changingLabels;
            this.enableDefault = enableDefault;
        }
    }

    public delegate void CMapXEvents_LabelChangedEventHandler(object sender, CMapXEvents_LabelChangedEvent e);

    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxMapEventMulticaster : MapXLib.CMapXEvents
    {
        private AxMap parent;

        public AxMapEventMulticaster(AxMap parent)
        {
            this.parent = parent;
        }

        public virtual void Click()
        {
            EventArgs e = new EventArgs();
            this.parent.RaiseOnClickEvent(this.parent, e);
        }

        public virtual void DblClick()
        {
            EventArgs e = new EventArgs();
            this.parent.RaiseOnDblClick(this.parent, e);
        }

        public virtual void Error(short Number, ref string Description, int Scode, string Source, string HelpFile, int HelpContext, ref bool CancelDisplay)
        {
            CMapXEvents_ErrorEvent e = new CMapXEvents_ErrorEvent(Number, Description, Scode, Source, HelpFile, HelpContext, CancelDisplay);
            this.parent.RaiseOnError(this.parent, e);
            Description = e.description;
            CancelDisplay = e.cancelDisplay;
        }

        public virtual void KeyDown(ref short KeyCode, short Shift)
        {
            CMapXEvents_KeyDownEvent e = new CMapXEvents_KeyDownEvent(KeyCode, Shift);
            this.parent.RaiseOnKeyDownEvent(this.parent, e);
            KeyCode = e.keyCode;
        }

        public virtual void KeyPress(ref short KeyAscii)
        {
            CMapXEvents_KeyPressEvent e = new CMapXEvents_KeyPressEvent(KeyAscii);
            this.parent.RaiseOnKeyPressEvent(this.parent, e);
            KeyAscii = e.keyAscii;
        }

        public virtual void KeyUp(ref short KeyCode, short Shift)
        {
            CMapXEvents_KeyUpEvent e = new CMapXEvents_KeyUpEvent(KeyCode, Shift);
            this.parent.RaiseOnKeyUpEvent(this.parent, e);
            KeyCode = e.keyCode;
        }

        public virtual void MouseMove(short Button, short Shift, float X, float Y)
        {
            CMapXEvents_MouseMoveEvent e = new CMapXEvents_MouseMoveEvent(Button, Shift, X, Y);
            this.parent.RaiseOnMouseMoveEvent(this.parent, e);
        }

        public virtual void MouseDown(short Button, short Shift, float X, float Y)
        {
            CMapXEvents_MouseDownEvent e = new CMapXEvents_MouseDownEvent(Button, Shift, X, Y);
            this.parent.RaiseOnMouseDownEvent(this.parent, e);
        }

        public virtual void MouseUp(short Button, short Shift, float X, float Y)
        {
            CMapXEvents_MouseUpEvent e = new CMapXEvents_MouseUpEvent(Button, Shift, X, Y);
            this.parent.RaiseOnMouseUpEvent(this.parent, e);
        }

        public virtual void SelectionChanged()
        {
            EventArgs e = new EventArgs();
            this.parent.RaiseOnSelectionChanged(this.parent, e);
        }

        public virtual void ResolveDataBind(short Flag, short NumMatches, object Matches, ref short Choice, ref bool Cancel)
        {
            CMapXEvents_ResolveDataBindEvent e = new CMapXEvents_ResolveDataBindEvent(Flag, NumMatches, Matches, Choice, Cancel);
            this.parent.RaiseOnResolveDataBind(this.parent, e);
            Choice = e.choice;
            Cancel = e.cancel;
        }

        public virtual void ToolUsed(short ToolNum, double X1, double Y1, double X2, double Y2, double Distance, bool Shift, bool Ctrl, ref bool EnableDefault)
        {
            CMapXEvents_ToolUsedEvent e = new CMapXEvents_ToolUsedEvent(ToolNum, X1, Y1, X2, Y2, Distance, Shift, Ctrl, EnableDefault);
            this.parent.RaiseOnToolUsed(this.parent, e);
            EnableDefault = e.enableDefault;
        }

        public virtual void RequestData(string DataSetName, int Row, short Field, ref object Value, ref bool Done)
        {
            CMapXEvents_RequestDataEvent e = new CMapXEvents_RequestDataEvent(DataSetName, Row, Field, Value, Done);
            this.parent.RaiseOnRequestData(this.parent, e);
            Value = e.value;
            Done = e.done;
        }

        public virtual void DataMismatch(string DataSetName, int Row, ref string GeoFieldValue)
        {
            CMapXEvents_DataMismatchEvent e = new CMapXEvents_DataMismatchEvent(DataSetName, Row, GeoFieldValue);
            this.parent.RaiseOnDataMismatch(this.parent, e);
            GeoFieldValue = e.geoFieldValue;
        }

        public virtual void MapViewChanged()
        {
            EventArgs e = new EventArgs();
            this.parent.RaiseOnMapViewChanged(this.parent, e);
        }

        public virtual void AnnotationAdded(object Annotation)
        {
            CMapXEvents_AnnotationAddedEvent e = new CMapXEvents_AnnotationAddedEvent(Annotation);
            this.parent.RaiseOnAnnotationAdded(this.parent, e);
        }

        public virtual void AnnotationChanged(short ChangeType, object Annotation, ref bool EnableDefault)
        {
            CMapXEvents_AnnotationChangedEvent e = new CMapXEvents_AnnotationChangedEvent(ChangeType, Annotation, EnableDefault);
            this.parent.RaiseOnAnnotationChanged(this.parent, e);
            EnableDefault = e.enableDefault;
        }

        public virtual void ThemeModifyRequested(object Theme)
        {
            CMapXEvents_ThemeModifyRequestedEvent e = new CMapXEvents_ThemeModifyRequestedEvent(Theme);
            this.parent.RaiseOnThemeModifyRequested(this.parent, e);
        }

        public virtual void DrawUserLayer(object Layer, int hOutputDC, int hAttributeDC, object RectFull, object RectInvalid)
        {
            CMapXEvents_DrawUserLayerEvent e = new CMapXEvents_DrawUserLayerEvent(Layer, hOutputDC, hAttributeDC, RectFull, RectInvalid);
            this.parent.RaiseOnDrawUserLayer(this.parent, e);
        }

        public virtual void PolyToolUsed(short ToolNum, int Flags, object Points, bool bShift, bool bCtrl, ref bool EnableDefault)
        {
            CMapXEvents_PolyToolUsedEvent e = new CMapXEvents_PolyToolUsedEvent(ToolNum, Flags, Points, bShift, bCtrl, EnableDefault);
            this.parent.RaiseOnPolyToolUsed(this.parent, e);
            EnableDefault = e.enableDefault;
        }

        public virtual void MouseWheel(int Flags, short zDelta, ref float X, ref float Y, ref bool EnableDefault)
        {
            CMapXEvents_MouseWheelEvent e = new CMapXEvents_MouseWheelEvent(Flags, zDelta, X, Y, EnableDefault);
            this.parent.RaiseOnMouseWheelEvent(this.parent, e);
            X = e.x;
            Y = e.y;
            EnableDefault = e.enableDefault;
        }

        public virtual void MapInitialized()
        {
            EventArgs e = new EventArgs();
            this.parent.RaiseOnMapInitialized(this.parent, e);
        }

        public virtual void ResolveDataBindEx(short Flag, short NumMatches, object Matches, ref short Choice, ref bool Cancel)
        {
            CMapXEvents_ResolveDataBindExEvent e = new CMapXEvents_ResolveDataBindExEvent(Flag, NumMatches, Matches, Choice, Cancel);
            this.parent.RaiseOnResolveDataBindEx(this.parent, e);
            Choice = e.choice;
            Cancel = e.cancel;
        }

        public virtual void MapDraw(short Flag)
        {
            CMapXEvents_MapDrawEvent e = new CMapXEvents_MapDrawEvent(Flag);
            this.parent.RaiseOnMapDraw(this.parent, e);
        }

        public virtual void AddFeatureToolUsed(short ToolNum, int Flags, object Feature, bool bShift, bool bCtrl, ref bool EnableDefault)
        {
            CMapXEvents_AddFeatureToolUsedEvent e = new CMapXEvents_AddFeatureToolUsedEvent(ToolNum, Flags, Feature, bShift, bCtrl, EnableDefault);
            this.parent.RaiseOnAddFeatureToolUsed(this.parent, e);
            EnableDefault = e.enableDefault;
        }

        public virtual void LabelChanged(short ChangeType, Labels ChangingLabels, ref bool EnableDefault)
        {
            CMapXEvents_LabelChangedEvent e = new CMapXEvents_LabelChangedEvent(ChangeType, ChangingLabels, EnableDefault);
            this.parent.RaiseOnLabelChanged(this.parent, e);
            EnableDefault = e.enableDefault;
        }
    }
}
