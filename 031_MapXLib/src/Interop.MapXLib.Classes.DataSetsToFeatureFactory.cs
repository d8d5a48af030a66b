/*
 * Declares managed wrappers for five COM classes: a dataset collection, a single dataset, a datum,
 * a feature and a feature factory. No method has a managed body. Each is an extern call that the
 * runtime forwards to the COM object, and the DispId on the method picks which COM member runs.
 * Arguments are marshaled as VARIANTs, BSTRs, IDispatch or interface pointers, as their MarshalAs
 * attributes state. Objects pass between the types: the collection hands out Dataset interfaces,
 * and the factory takes features and points typed as object and returns new Feature interfaces.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Collections;

namespace MapXLib {

  [ClassInterface(ClassInterfaceType.None)]
  [Guid("77306D4F-5C82-11CF-8795-00AA00B7EF73")]
  [ComImport]
  [TypeLibType((short) 2)]
  public partial class DataSetsClass : CMapXDatasets, DataSets, IEnumerable {

    /// <summary>
    /// Only Type and SourceData are required, and the form SourceData must take is set by the Type
    /// code. The six optional VARIANT arguments may be left out, and the new Dataset comes back as
    /// a COM interface.
    /// </summary>
    [DispId(2)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    public virtual extern Dataset Add(DatasetTypeConstants Type, [MarshalAs(UnmanagedType.Struct)] object SourceData, [MarshalAs(UnmanagedType.Struct), Optional] object Name, [MarshalAs(UnmanagedType.Struct), Optional] object GeoField, [MarshalAs(UnmanagedType.Struct), Optional] object SecondaryGeoField, [MarshalAs(UnmanagedType.Struct), Optional] object BindLayer, [MarshalAs(UnmanagedType.Struct), Optional] object Fields, [MarshalAs(UnmanagedType.Struct), Optional] object Dynamic);

    /// <summary>
    /// Index travels as a VARIANT, so the COM side decides which kinds of key it accepts.
    /// </summary>
    [DispId(3)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [TypeLibFunc((short) 64)]
    [return: MarshalAs(UnmanagedType.Interface)]
    public virtual extern Dataset _Item([MarshalAs(UnmanagedType.Struct)] object Index);

    /// <summary>
    /// Takes Index as a VARIANT in the same way as _Item, and returns nothing.
    /// </summary>
    [DispId(4)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    public virtual extern void Remove([MarshalAs(UnmanagedType.Struct)] object Index);

    /// <summary>
    /// Name goes across as a BSTR and SourceData as a VARIANT, and the result is a Dataset
    /// interface.
    /// </summary>
    [return: MarshalAs(UnmanagedType.Interface)]
    [DispId(5)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    public virtual extern Dataset Restore([MarshalAs(UnmanagedType.BStr)] string Name, [MarshalAs(UnmanagedType.Struct)] object SourceData);

    /// <summary>
    /// Takes no arguments and returns nothing, so the effect is visible only through later calls
    /// such as Contains or enumeration.
    /// </summary>
    [DispId(6)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    public virtual extern void RemoveAll();

    /// <summary>
    /// The answer comes from the COM object, not from any managed list.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(8)]
    public virtual extern bool Contains([MarshalAs(UnmanagedType.Struct)] object Index);

    /// <summary>
    /// DispId -4 is the standard COM new-enumerator ID. The custom marshaler adapts the COM
    /// enumerator to IEnumerator, which is what lets foreach walk the collection through
    /// IEnumerable.
    /// </summary>
    [DispId(-4)]
    [TypeLibFunc((short) 1)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    public virtual extern IEnumerator GetEnumerator();
  }

  [ClassInterface(ClassInterfaceType.None)]
  [TypeLibType((short) 2)]
  [Guid("77306D52-5C82-11CF-8795-00AA00B7EF73")]
  [ComImport]
  public partial class DatasetClass : CMapXDataset, Dataset {

    /// <summary>
    /// Returns nothing, so no status or result reaches managed code.
    /// </summary>
    [DispId(8)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    public virtual extern void Refresh();

    /// <summary>
    /// DispId 0 makes this the COM default member. SpecialName marks a property getter that takes
    /// parameters, so callers pass Row and Column as VARIANTs and get a VARIANT back as object.
    /// </summary>
    [DispId(0)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Struct)]
    [SpecialName]
    public virtual extern object get__Value([MarshalAs(UnmanagedType.Struct)] object Row, [MarshalAs(UnmanagedType.Struct)] object Column);

    /// <summary>
    /// Row is a VARIANT key, and the result is a SourceRows interface for that row.
    /// </summary>
    [return: MarshalAs(UnmanagedType.Interface)]
    [DispId(10)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [SpecialName]
    public virtual extern SourceRows get_SourceRows([MarshalAs(UnmanagedType.Struct)] object Row);

    /// <summary>
    /// The RowValues it returns is a COM object, so it can be passed on as the optional VARIANT
    /// RowValues argument of FeatureClass.Update.
    /// </summary>
    [SpecialName]
    [return: MarshalAs(UnmanagedType.Interface)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(13)]
    public virtual extern RowValues get_RowValues([MarshalAs(UnmanagedType.Struct)] object Row);

    /// <summary>
    /// Both Name and Expression go across as BSTR strings, and the new Field comes back as an
    /// interface.
    /// </summary>
    [DispId(14)]
    [return: MarshalAs(UnmanagedType.Interface)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    public virtual extern Field AddField([MarshalAs(UnmanagedType.BStr)] string Name, [MarshalAs(UnmanagedType.BStr)] string Expression);
  }

  /// <summary>
  /// A datum here is set either from explicit parameters through Set or from a list number through
  /// SetFromList.
  /// </summary>
  [TypeLibType((short) 2)]
  [ClassInterface(ClassInterfaceType.None)]
  [ComImport]
  [Guid("5B5DA017-87E0-4E5F-BC9F-89F2BEFFC86F")]
  public class DatumClass : CMapXDatum, Datum {

    /// <summary>
    /// Takes an ellipsoid code as a short plus eight doubles, all passed by value, with the three
    /// shifts and three rotations in X, Y, Z order.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(14)]
    public virtual extern void Set(short Ellipsoid, double ShiftX, double ShiftY, double ShiftZ, double RotateX, double RotateY, double RotateZ, double ScaleAdjust, double PrimeMeridian);

    /// <summary>
    /// DatumNum is a short, so only values from -32768 to 32767 can be passed.
    /// </summary>
    [DispId(15)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    public virtual extern void SetFromList(short DatumNum);
  }

  [TypeLibType((short) 2)]
  [Guid("7278781B-1C44-40BD-9CBA-488047138933")]
  [ClassInterface(ClassInterfaceType.None)]
  [ComImport]
  public partial class FeatureClass : CMapXFeature, Feature {

    /// <summary>
    /// Both arguments are optional VARIANTs, so Update() with no arguments is a valid call at the
    /// type level.
    /// </summary>
    [DispId(18)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    public virtual extern void Update([MarshalAs(UnmanagedType.Struct), Optional] object UpdateFeature, [MarshalAs(UnmanagedType.Struct), Optional] object RowValues);

    /// <summary>
    /// Even Offset(0, 0) is forwarded to the COM object, because no managed code sits in front of
    /// the call.
    /// </summary>
    [DispId(19)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    public virtual extern void Offset(double deltaX, double deltaY);

    /// <summary>
    /// Map is typed object and marshaled as IDispatch, so the compiler accepts any object and any
    /// type check happens on the COM side.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(20)]
    public virtual extern void Attach([MarshalAs(UnmanagedType.IDispatch)] object Map);

    /// <summary>
    /// The Feature interface it returns can be fed back into FeatureFactoryClass methods, whose
    /// feature parameters take any object as IDispatch.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(21)]
    [return: MarshalAs(UnmanagedType.Interface)]
    public virtual extern Feature Clone();
  }

  /// <summary>
  /// Most methods return a new Feature interface, while IntersectionTest returns a bool and
  /// IntersectionPoints a Points collection. Features are passed in as IDispatch, so results from
  /// one call can be chained into the next.
  /// </summary>
  [TypeLibType((short) 2)]
  [ClassInterface(ClassInterfaceType.None)]
  [ComImport]
  [Guid("BBE482A3-037F-11D1-8796-00AA00B7EF73")]
  public class FeatureFactoryClass : CMapXFeatureFactory, FeatureFactory {

    /// <summary>
    /// Source and Distance are required, and Units and Resolution may be omitted.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    [DispId(1)]
    public virtual extern Feature BufferFeatures([MarshalAs(UnmanagedType.IDispatch)] object Source, double Distance, [MarshalAs(UnmanagedType.Struct), Optional] object Units, [MarshalAs(UnmanagedType.Struct), Optional] object Resolution);

    /// <summary>
    /// Source2 is optional, so a single Source1 argument is valid at the type level.
    /// </summary>
    [DispId(2)]
    [return: MarshalAs(UnmanagedType.Interface)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    public virtual extern Feature CombineFeatures([MarshalAs(UnmanagedType.IDispatch)] object Source1, [MarshalAs(UnmanagedType.Struct), Optional] object Source2);

    /// <summary>
    /// Has the same argument shape as CombineFeatures, and only DispId 3 versus 2 decides which COM
    /// operation runs.
    /// </summary>
    [return: MarshalAs(UnmanagedType.Interface)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(3)]
    public virtual extern Feature IntersectFeatures([MarshalAs(UnmanagedType.IDispatch)] object Source1, [MarshalAs(UnmanagedType.Struct), Optional] object Source2);

    /// <summary>
    /// Both features are required, and their order matters: the first is Feature, the second is
    /// EraserFeature.
    /// </summary>
    [return: MarshalAs(UnmanagedType.Interface)]
    [DispId(4)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    public virtual extern Feature EraseFeature([MarshalAs(UnmanagedType.IDispatch)] object Feature, [MarshalAs(UnmanagedType.IDispatch)] object EraserFeature);

    /// <summary>
    /// Both Point and Style are optional VARIANTs.
    /// </summary>
    [DispId(5)]
    [return: MarshalAs(UnmanagedType.Interface)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    public virtual extern Feature CreateSymbol([MarshalAs(UnmanagedType.Struct), Optional] object Point, [MarshalAs(UnmanagedType.Struct), Optional] object Style);

    /// <summary>
    /// Points and Style are both optional VARIANTs.
    /// </summary>
    [DispId(6)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    public virtual extern Feature CreateRegion([MarshalAs(UnmanagedType.Struct), Optional] object Points, [MarshalAs(UnmanagedType.Struct), Optional] object Style);

    /// <summary>
    /// Has the same argument shape as CreateRegion and differs only by DispId 7 versus 6, so
    /// swapping the IDs would swap what runs.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(7)]
    [return: MarshalAs(UnmanagedType.Interface)]
    public virtual extern Feature CreateLine([MarshalAs(UnmanagedType.Struct), Optional] object Points, [MarshalAs(UnmanagedType.Struct), Optional] object Style);

    /// <summary>
    /// All four arguments are optional VARIANTs, and Position is typed object, not an enum.
    /// </summary>
    [return: MarshalAs(UnmanagedType.Interface)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(8)]
    public virtual extern Feature CreateText([MarshalAs(UnmanagedType.Struct), Optional] object Point, [MarshalAs(UnmanagedType.Struct), Optional] object Caption, [MarshalAs(UnmanagedType.Struct), Optional] object Position, [MarshalAs(UnmanagedType.Struct), Optional] object Style);

    /// <summary>
    /// Point1 and Point2 are required IDispatch objects, and the four VARIANTs after them may be
    /// omitted.
    /// </summary>
    [DispId(9)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    public virtual extern Feature CreateArc([MarshalAs(UnmanagedType.IDispatch)] object Point1, [MarshalAs(UnmanagedType.IDispatch)] object Point2, [MarshalAs(UnmanagedType.Struct), Optional] object Angle, [MarshalAs(UnmanagedType.Struct), Optional] object Distance, [MarshalAs(UnmanagedType.Struct), Optional] object Resolution, [MarshalAs(UnmanagedType.Struct), Optional] object Style);

    /// <summary>
    /// Only Rectangle is required, passed as IDispatch.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(10)]
    [return: MarshalAs(UnmanagedType.Interface)]
    public virtual extern Feature CreateEllipticalRegion([MarshalAs(UnmanagedType.IDispatch)] object Rectangle, [MarshalAs(UnmanagedType.Struct), Optional] object Angle, [MarshalAs(UnmanagedType.Struct), Optional] object Resolution, [MarshalAs(UnmanagedType.Struct), Optional] object Style);

    /// <summary>
    /// Type is the CircleTypeConstants enum, and Point and Distance are required, while Units,
    /// Resolution and Style may be omitted.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(11)]
    [return: MarshalAs(UnmanagedType.Interface)]
    public virtual extern Feature CreateCircularRegion(CircleTypeConstants Type, [MarshalAs(UnmanagedType.IDispatch)] object Point, double Distance, [MarshalAs(UnmanagedType.Struct), Optional] object Units, [MarshalAs(UnmanagedType.Struct), Optional] object Resolution, [MarshalAs(UnmanagedType.Struct), Optional] object Style);

    /// <summary>
    /// Takes the same inputs as IntersectionPoints but returns only a bool, with Flag optional.
    /// </summary>
    [DispId(12)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    public virtual extern bool IntersectionTest([MarshalAs(UnmanagedType.IDispatch)] object Feature1, [MarshalAs(UnmanagedType.IDispatch)] object Feature2, [MarshalAs(UnmanagedType.Struct), Optional] object Flag);

    /// <summary>
    /// Returns the crossing points as a Points interface instead of a yes or no answer.
    /// </summary>
    [DispId(13)]
    [return: MarshalAs(UnmanagedType.Interface)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    public virtual extern Points IntersectionPoints([MarshalAs(UnmanagedType.IDispatch)] object Feature1, [MarshalAs(UnmanagedType.IDispatch)] object Feature2, [MarshalAs(UnmanagedType.Struct), Optional] object Flag);

    /// <summary>
    /// All three sources are optional VARIANTs.
    /// </summary>
    [DispId(14)]
    [return: MarshalAs(UnmanagedType.Interface)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    public virtual extern Feature CreateCollectionFeature([MarshalAs(UnmanagedType.Struct), Optional] object Source1, [MarshalAs(UnmanagedType.Struct), Optional] object Source2, [MarshalAs(UnmanagedType.Struct), Optional] object Source3);

    /// <summary>
    /// Points and Style are optional VARIANTs, as in CreateLine and CreateRegion.
    /// </summary>
    [DispId(15)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    public virtual extern Feature CreateMultipoint([MarshalAs(UnmanagedType.Struct), Optional] object Points, [MarshalAs(UnmanagedType.Struct), Optional] object Style);
  }
}
