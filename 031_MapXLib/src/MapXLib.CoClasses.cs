// The parts of the MapX type library that the other interop files use but do not declare:
// the coclass interfaces (each one the default CMapX* interface under the name the library's
// users write, with the GUID of that interface and its *Class as CoClass), the item interfaces
// of the collections, the event interface of the control and the rest of its event provider.
namespace MapXLib
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;

    [ComImport, Guid("DE279C62-DCDF-11D0-934C-00AA004603B3"), CoClass(typeof(AffineTransformClass))]
    public interface AffineTransform : CMapXAffineTransform
    {
    }

    [ComImport, Guid("806FA9D7-C5D9-43E9-B381-69E30C991E84"), CoClass(typeof(AllFeaturesConstraintClass))]
    public interface AllFeaturesConstraint : CMapXAllFeaturesConstraint
    {
    }

    [ComImport, Guid("7A35D061-6AAC-11CF-96AE-00AA00A4760F"), CoClass(typeof(AnnotationsClass))]
    public interface Annotations : CMapXAnnotations
    {
    }

    [ComImport, Guid("ECC81866-038E-11D1-9DC6-00AA00A478CB"), CoClass(typeof(BitmapSymbolsClass))]
    public interface BitmapSymbols : CMapXBitmapSymbolsCollection
    {
    }

    [ComImport, Guid("4ABEC4CB-DFD0-444F-9472-B5192D6F4526"), CoClass(typeof(BoundsConstraintClass))]
    public interface BoundsConstraint : CMapXBoundsConstraint
    {
    }

    [ComImport, Guid("3AAB5861-6166-11CF-8795-00AA00B7EF73"), CoClass(typeof(CollectionClass))]
    public interface Collection : CMapXCollection
    {
    }

    [ComImport, Guid("49EB5382-BFFB-11D0-934C-00AA004603B3"), CoClass(typeof(CoordSysClass))]
    public interface CoordSys : CMapXCoordSys
    {
    }

    [ComImport, Guid("77306D4E-5C82-11CF-8795-00AA00B7EF73"), CoClass(typeof(DataSetsClass))]
    public interface DataSets : CMapXDatasets
    {
    }

    [ComImport, Guid("77306D51-5C82-11CF-8795-00AA00B7EF73"), CoClass(typeof(DatasetClass))]
    public interface Dataset : CMapXDataset
    {
    }

    [ComImport, Guid("49EB5384-BFFB-11D0-934C-00AA004603B3"), CoClass(typeof(DatumClass))]
    public interface Datum : CMapXDatum
    {
    }

    [ComImport, Guid("B0929662-BA3A-11CF-9019-00AA00A53B3C"), CoClass(typeof(FeatureClass))]
    public interface Feature : CMapXFeature
    {
    }

    [ComImport, Guid("BBE482A1-037F-11D1-8796-00AA00B7EF73"), CoClass(typeof(FeatureFactoryClass))]
    public interface FeatureFactory : CMapXFeatureFactory
    {
    }

    [ComImport, Guid("090703E0-9563-11D0-8796-00AA00B7EF73"), CoClass(typeof(FeaturesClass))]
    public interface Features : CMapXFeatures
    {
    }

    [ComImport, Guid("064F4C93-D40A-4FE4-9FC0-4A6C4A6EAA8D"), CoClass(typeof(FeaturesConstraintClass))]
    public interface FeaturesConstraint : CMapXFeaturesConstraint
    {
    }

    [ComImport, Guid("3DBD18C2-C2AC-11CF-8796-00AA00B7EF73"), CoClass(typeof(FieldsClass))]
    public interface Fields : CMapXFields
    {
    }

    [ComImport, Guid("436052C0-43E3-11D0-83EB-00AA00BD34FC"), CoClass(typeof(FindClass))]
    public interface Find : CMapXLayerFind
    {
    }

    [ComImport, Guid("436052C2-43E3-11D0-83EB-00AA00BD34FC"), CoClass(typeof(FindFeatureClass))]
    public interface FindFeature : CMapXFindFeature
    {
    }

    [ComImport, Guid("CF466D01-7FAB-11D2-8CE0-00207812C7EB"), CoClass(typeof(FindMatchesClass))]
    public interface FindMatches : CMapXFindMatches
    {
    }

    [ComImport, Guid("984C9420-93BA-11D0-B374-444553540000"), CoClass(typeof(GeosetsClass))]
    public interface Geosets : CMapXGeosets
    {
    }

    [ComImport, Guid("ECC81862-038E-11D1-9DC6-00AA00A478CB"), CoClass(typeof(IndividualValueCategoriesClass))]
    public interface IndividualValueCategories : CMapXIndividualValueCategoriesCollection
    {
    }

    [ComImport, Guid("C6AAE3F1-88D9-45FB-B816-7D635B3F259B"), CoClass(typeof(LabelsClass))]
    public interface Labels : CMapXLabels
    {
    }

    [ComImport, Guid("9D6ED197-5910-11D2-98A6-00A0C9742CCA"), CoClass(typeof(MapClass))]
    public interface Map : CMapX, CMapXEvents_Event
    {
    }

    [ComImport, Guid("ECC81864-038E-11D1-9DC6-00AA00A478CB"), CoClass(typeof(MultivarCategoriesClass))]
    public interface MultivarCategories : CMapXMultivarCategoriesCollection
    {
    }

    [ComImport, Guid("968303A0-8F18-11D0-8796-00AA00B7EF73"), CoClass(typeof(PartsClass))]
    public interface Parts : CMapXParts
    {
    }

    [ComImport, Guid("968303A6-8F18-11D0-8796-00AA00B7EF73"), CoClass(typeof(PointClass))]
    public interface Point : CMapXPoint
    {
    }

    [ComImport, Guid("968303A2-8F18-11D0-8796-00AA00B7EF73"), CoClass(typeof(PointsClass))]
    public interface Points : CMapXPoints
    {
    }

    [ComImport, Guid("ECC81860-038E-11D1-9DC6-00AA00A478CB"), CoClass(typeof(RangeCategoriesClass))]
    public interface RangeCategories : CMapXRangeCategoriesCollection
    {
    }

    [ComImport, Guid("4C952040-3331-11D0-8796-00AA00B7EF73"), CoClass(typeof(RectangleClass))]
    public interface Rectangle : CMapXRectangle
    {
    }

    [ComImport, Guid("92880600-CD2F-11D1-A34B-00207812EFE7"), CoClass(typeof(ResolveObjectsClass))]
    public interface ResolveObjects : CMapXResolveObjects
    {
    }

    [ComImport, Guid("7A5FFDC2-FE6C-11D2-98A9-00A0C9742CCA"), CoClass(typeof(RowValuesClass))]
    public interface RowValues : CMapXRowValues
    {
    }

    [ComImport, Guid("B0929660-BA3A-11CF-9019-00AA00A53B3C"), CoClass(typeof(SelectionClass))]
    public interface Selection : CMapXSelection
    {
    }

    [ComImport, Guid("46FF43C0-C9ED-11CF-8796-00AA00B7EF73"), CoClass(typeof(SourceRowsClass))]
    public interface SourceRows : CMapXSourceRows
    {
    }

    [ComImport, Guid("1C1EE340-C439-11CF-9BEE-00AA00A478CB"), CoClass(typeof(StyleClass))]
    public interface Style : CMapXStyle
    {
    }

    [ComImport, Guid("77306D56-5C82-11CF-8795-00AA00B7EF73"), CoClass(typeof(ThemeClass))]
    public interface Theme : CMapXTheme
    {
    }

    [ComImport, Guid("77306D54-5C82-11CF-8795-00AA00B7EF73"), CoClass(typeof(ThemesClass))]
    public interface Themes : CMapXThemes
    {
    }

    [ComImport, Guid("77306D48-5C82-11CF-8795-00AA00B7EF73")]
    public interface Layer : CMapXLayer
    {
    }

    [ComImport, Guid("77306D42-5C82-11CF-8795-00AA00B7EF73")]
    public interface Layers : CMapXLayers
    {
    }

    [ComImport, Guid("30D28170-FE33-11D2-9878-0060089F59A5"), CoClass(typeof(LayerInfoClass))]
    public interface LayerInfo : CMapXLayerInfo
    {
    }

    [ComImport, Guid("77306D5C-5C82-11CF-8795-00AA00B7EF73")]
    public interface Legend : CMapXLegend
    {
    }

    [ComImport, Guid("4EC9B528-DFCF-11CF-9BEE-00AA00A478CB")]
    public interface LegendTexts : CMapXLegendTexts
    {
    }

    /// <summary>
    /// The control's events as .NET events; CMapXEvents_EventProvider connects each one to
    /// the CMapXEvents connection point of the control.
    /// </summary>
    [ComVisible(false), ComEventInterface(typeof(CMapXEvents), typeof(CMapXEvents_EventProvider))]
    public interface CMapXEvents_Event
    {
        event CMapXEvents_AddFeatureToolUsedEventHandler AddFeatureToolUsed;
        event CMapXEvents_AnnotationAddedEventHandler AnnotationAdded;
        event CMapXEvents_AnnotationChangedEventHandler AnnotationChanged;
        event CMapXEvents_ClickEventHandler Click;
        event CMapXEvents_DataMismatchEventHandler DataMismatch;
        event CMapXEvents_DblClickEventHandler DblClick;
        event CMapXEvents_DrawUserLayerEventHandler DrawUserLayer;
        event CMapXEvents_ErrorEventHandler Error;
        event CMapXEvents_KeyDownEventHandler KeyDown;
        event CMapXEvents_KeyPressEventHandler KeyPress;
        event CMapXEvents_KeyUpEventHandler KeyUp;
        event CMapXEvents_LabelChangedEventHandler LabelChanged;
        event CMapXEvents_MapDrawEventHandler MapDraw;
        event CMapXEvents_MapInitializedEventHandler MapInitialized;
        event CMapXEvents_MapViewChangedEventHandler MapViewChanged;
        event CMapXEvents_MouseDownEventHandler MouseDown;
        event CMapXEvents_MouseMoveEventHandler MouseMove;
        event CMapXEvents_MouseUpEventHandler MouseUp;
        event CMapXEvents_MouseWheelEventHandler MouseWheel;
        event CMapXEvents_PolyToolUsedEventHandler PolyToolUsed;
        event CMapXEvents_RequestDataEventHandler RequestData;
        event CMapXEvents_ResolveDataBindEventHandler ResolveDataBind;
        event CMapXEvents_ResolveDataBindExEventHandler ResolveDataBindEx;
        event CMapXEvents_SelectionChangedEventHandler SelectionChanged;
        event CMapXEvents_ThemeModifyRequestedEventHandler ThemeModifyRequested;
        event CMapXEvents_ToolUsedEventHandler ToolUsed;
    }

    internal sealed partial class CMapXEvents_EventProvider
    {
        event CMapXEvents_AddFeatureToolUsedEventHandler CMapXEvents_Event.AddFeatureToolUsed { add { this.add_AddFeatureToolUsed(value); } remove { this.remove_AddFeatureToolUsed(value); } }
        event CMapXEvents_AnnotationAddedEventHandler CMapXEvents_Event.AnnotationAdded { add { this.add_AnnotationAdded(value); } remove { this.remove_AnnotationAdded(value); } }
        event CMapXEvents_AnnotationChangedEventHandler CMapXEvents_Event.AnnotationChanged { add { this.add_AnnotationChanged(value); } remove { this.remove_AnnotationChanged(value); } }
        event CMapXEvents_ClickEventHandler CMapXEvents_Event.Click { add { this.add_Click(value); } remove { this.remove_Click(value); } }
        event CMapXEvents_DataMismatchEventHandler CMapXEvents_Event.DataMismatch { add { this.add_DataMismatch(value); } remove { this.remove_DataMismatch(value); } }
        event CMapXEvents_DblClickEventHandler CMapXEvents_Event.DblClick { add { this.add_DblClick(value); } remove { this.remove_DblClick(value); } }
        event CMapXEvents_DrawUserLayerEventHandler CMapXEvents_Event.DrawUserLayer { add { this.add_DrawUserLayer(value); } remove { this.remove_DrawUserLayer(value); } }
        event CMapXEvents_ErrorEventHandler CMapXEvents_Event.Error { add { this.add_Error(value); } remove { this.remove_Error(value); } }
        event CMapXEvents_KeyDownEventHandler CMapXEvents_Event.KeyDown { add { this.add_KeyDown(value); } remove { this.remove_KeyDown(value); } }
        event CMapXEvents_KeyPressEventHandler CMapXEvents_Event.KeyPress { add { this.add_KeyPress(value); } remove { this.remove_KeyPress(value); } }
        event CMapXEvents_KeyUpEventHandler CMapXEvents_Event.KeyUp { add { this.add_KeyUp(value); } remove { this.remove_KeyUp(value); } }
        event CMapXEvents_LabelChangedEventHandler CMapXEvents_Event.LabelChanged { add { this.add_LabelChanged(value); } remove { this.remove_LabelChanged(value); } }
        event CMapXEvents_MapDrawEventHandler CMapXEvents_Event.MapDraw { add { this.add_MapDraw(value); } remove { this.remove_MapDraw(value); } }
        event CMapXEvents_MapInitializedEventHandler CMapXEvents_Event.MapInitialized { add { this.add_MapInitialized(value); } remove { this.remove_MapInitialized(value); } }
        event CMapXEvents_MapViewChangedEventHandler CMapXEvents_Event.MapViewChanged { add { this.add_MapViewChanged(value); } remove { this.remove_MapViewChanged(value); } }
        event CMapXEvents_MouseDownEventHandler CMapXEvents_Event.MouseDown { add { this.add_MouseDown(value); } remove { this.remove_MouseDown(value); } }
        event CMapXEvents_MouseMoveEventHandler CMapXEvents_Event.MouseMove { add { this.add_MouseMove(value); } remove { this.remove_MouseMove(value); } }
        event CMapXEvents_MouseUpEventHandler CMapXEvents_Event.MouseUp { add { this.add_MouseUp(value); } remove { this.remove_MouseUp(value); } }
        event CMapXEvents_MouseWheelEventHandler CMapXEvents_Event.MouseWheel { add { this.add_MouseWheel(value); } remove { this.remove_MouseWheel(value); } }
        event CMapXEvents_PolyToolUsedEventHandler CMapXEvents_Event.PolyToolUsed { add { this.add_PolyToolUsed(value); } remove { this.remove_PolyToolUsed(value); } }
        event CMapXEvents_RequestDataEventHandler CMapXEvents_Event.RequestData { add { this.add_RequestData(value); } remove { this.remove_RequestData(value); } }
        event CMapXEvents_ResolveDataBindEventHandler CMapXEvents_Event.ResolveDataBind { add { this.add_ResolveDataBind(value); } remove { this.remove_ResolveDataBind(value); } }
        event CMapXEvents_ResolveDataBindExEventHandler CMapXEvents_Event.ResolveDataBindEx { add { this.add_ResolveDataBindEx(value); } remove { this.remove_ResolveDataBindEx(value); } }
        event CMapXEvents_SelectionChangedEventHandler CMapXEvents_Event.SelectionChanged { add { this.add_SelectionChanged(value); } remove { this.remove_SelectionChanged(value); } }
        event CMapXEvents_ThemeModifyRequestedEventHandler CMapXEvents_Event.ThemeModifyRequested { add { this.add_ThemeModifyRequested(value); } remove { this.remove_ThemeModifyRequested(value); } }
        event CMapXEvents_ToolUsedEventHandler CMapXEvents_Event.ToolUsed { add { this.add_ToolUsed(value); } remove { this.remove_ToolUsed(value); } }

        /// <summary>
        /// Closes every connection that is still open and releases the connection point.
        /// </summary>
        public void Finalize()
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint != null)
                {
                    foreach (CMapXEvents_SinkHelper sinkHelper in this.m_aEventSinkHelpers)
                        this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
    }

    // Item interfaces of the collections (dispatch objects of the control).
    public interface Annotation { }
    public interface BitmapSymbol { }
    public interface Field
    {
        [DispId(0)] string _Name { get; }
        [DispId(1)] string Name { get; }
        [DispId(2)] FieldTypeConstants Type { get; }
    }
    public interface FindMatch { }
    public interface FindResult { }
    public interface GeoSet { }
    public interface IndividualValueCategory { }
    public interface Label { }
    public interface LegendText
    {
        [DispId(1)] string Text { get; set; }
    }
    public interface MultiVarCategory { }
    public interface RangeCategory { }
    public interface ResolveObject { }
    [ComImport, Guid("77306D54-5C82-11CF-8795-00AA00B7EF73"), CoClass(typeof(RowValueClass))]
    public interface RowValue
    {
        [DispId(1)] object Value { get; set; }
        [DispId(2)] Field Field { get; set; }
        [DispId(3)] Dataset Dataset { get; set; }
    }
    public interface SourceRow { }
    public interface Variable { }
    public interface Title
    {
        [DispId(1)] string Caption { get; set; }
        [DispId(2)] bool Visible { get; set; }
    }
    /// <summary>Row cursor of a bound data source (the Dataset property of the control).</summary>
    public interface IRowCursor { }

    public enum LayerPackConstant
    {
        miPackData = 1,
        miPackGraphics = 2,
        miPackAll = 3,
        miPackTAB = 3,
        miPackDisplaySpeed = 4,
        miPackDeletedRecords = 8,
        miPackSelectedRecords = 16,
        miPackOrphanNodes = 32,
        miPackCleanupUndeleted = 64,
        miPackTemporary = 128,
        miPackPermanent = 256,
        miPackStorage = 512
    }
}
