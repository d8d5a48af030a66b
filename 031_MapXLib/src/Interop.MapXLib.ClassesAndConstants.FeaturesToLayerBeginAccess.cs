/*
 * Declares COM interop wrappers and numeric constant enums for the MapXLib type library. The
 * wrappers cover feature and field collections, feature search and found features, match, geoset,
 * individual value category and label collections, and a constraint toggle. Every class is marked
 * ComImport, so `new` on one activates the COM class identified by its GuidAttribute. Every method
 * is `extern` with no managed body, and the runtime forwards each call through the implemented
 * interface to the COM object, using the method's dispatch ID. Each collection class pairs a
 * hidden `_Item` lookup with a `GetEnumerator` at dispatch ID -4, which a custom marshaler adapts
 * so `foreach` works. Enum members carry the exact integers the server reads, so none may be
 * renumbered.
 */
namespace MapXLib {
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// The class Features provides features properties and methods.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("090703E1-9563-11D0-8796-00AA00B7EF73")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public partial class FeaturesClass : CMapXFeatures, Features, System.Collections.IEnumerable {
        
        /// <summary>
        /// Index travels as a VARIANT, so its managed type decides what the server receives: an int
        /// becomes VT_I4 and a string becomes VT_BSTR. The result comes back as an interface
        /// pointer wrapped as Feature. FHidden only hides the member from type-library browsers; C#
        /// can still call it. A failing HRESULT from the server, for example for an unknown index,
        /// is raised by the runtime as an exception.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
        public virtual extern Feature _Item([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Index);
        
        /// <summary>
        /// Dispatch ID 3 must match the server's type library. The result is wrapped as the
        /// Features interface, not as FeaturesClass, so casting it to FeaturesClass is not
        /// guaranteed to succeed.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern Features Clone();
        
        /// <summary>
        /// Source is marshaled as an IDispatch pointer, so it must be an object that can present a
        /// dispatch interface. A managed null is sent as a null pointer, and the server decides
        /// whether that is an error.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern void Add([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object Source);
        
        /// <summary>
        /// Common uses the same IDispatch marshaling as Add. If the server rejects the object it
        /// returns a failing HRESULT, which surfaces as an exception.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern void Common([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object Source);
        
        /// <summary>
        /// Unlike Add, Common and Replace, Remove takes Source as a VARIANT, so it accepts plain
        /// values as well as objects. A managed null becomes an empty VARIANT rather than a null
        /// dispatch pointer.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern void Remove([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Source);
        
        /// <summary>
        /// Replace marshals Source as IDispatch, the same way Add and Common do.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern void Replace([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object Source);
        
        /// <summary>
        /// FeatureID goes inside a VARIANT, so the caller's managed type sets its VARIANT type:
        /// passing 5 sends VT_I4, while passing "5" sends VT_BSTR, and the two may be treated
        /// differently by the server.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern void AddByID([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object FeatureID);
        
        /// <summary>
        /// RemoveByID mirrors AddByID at dispatch ID 10 and follows the same VARIANT rules for
        /// FeatureID.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern void RemoveByID([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object FeatureID);
        
        /// <summary>
        /// Dispatch ID -4 is the standard COM new-enumerator member.
        /// EnumeratorToEnumVariantMarshaler wraps the server's IEnumVARIANT as an IEnumerator,
        /// which is what lets `foreach` walk this collection. Each item arrives typed as object and
        /// needs a cast to the item interface. FRestricted hides the member from scripting callers
        /// but not from C#.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FRestricted)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler))]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern System.Collections.IEnumerator GetEnumerator();
    }
    
    /// <summary>
    /// The class FeaturesConstraint provides methods to enable and disable feature constraints.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("47BEE832-3898-408A-92F2-791373C8C4A6")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class FeaturesConstraintClass : CMapXFeaturesConstraint, FeaturesConstraint {
        
        /// <summary>
        /// Enable takes no arguments and returns nothing, so a failure on the server side shows up
        /// only as an exception raised from the HRESULT.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern void Enable();
        
        /// <summary>
        /// Disable follows the same pattern as Enable at dispatch ID 4. These two calls are the
        /// only members declared in this class.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern void Disable();
    }
    
    /// <summary>
    /// The FieldTypeConstants defines the Type value to use with the Field object.
    /// </summary>
    public enum FieldTypeConstants {
        
        /// <summary>
        /// These integers are what the server reads, so renumbering any member breaks interop.
        /// miTypeString is 0, which means default(FieldTypeConstants), and any unassigned field of
        /// this type, equals it. A boxed member placed in a VARIANT parameter is marshaled as its
        /// underlying int, VT_I4.
        /// </summary>
        miTypeString = 0,
        
        /// <summary>
        /// miTypeNumeric is 1. The numbering runs contiguously from 0 to 6 with no gaps.
        /// </summary>
        miTypeNumeric = 1,
        
        miTypeDate = 2,
        
        miTypeInteger = 3,
        
        miTypeSmallInt = 4,
        
        miTypeFloat = 5,
        
        /// <summary>
        /// miTypeLogical, 6, is the highest member. A cast such as (FieldTypeConstants)7 still
        /// compiles but matches no name here, and the server decides what happens with it.
        /// </summary>
        miTypeLogical = 6,
    }
    
    /// <summary>
    /// The class Fields provides fields properties and methods.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("6FD7917A-0B74-4963-8267-52249CF53842")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public partial class FieldsClass : CMapXFields, Fields, System.Collections.IEnumerable {
        
        /// <summary>
        /// Only SourceField is required. Name, AggregationFunction and Type are marked Optional, so
        /// C# callers may omit them. In that case the compiler passes Type.Missing, which marshals
        /// as VT_ERROR with DISP_E_PARAMNOTFOUND, the COM signal for an omitted argument. Arguments
        /// are positional, so to supply Type you must also fill or explicitly skip the two
        /// parameters before it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern Field Add([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object SourceField, [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Name, [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object AggregationFunction, [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Type);
        
        /// <summary>
        /// Dispatch IDs belong to each interface, so `_Item` is 3 here while it is 2 in the other
        /// collections in this namespace. Each ID must match the type library exactly, or the call
        /// reaches the wrong member.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern Field _Item([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Index);
        
        /// <summary>
        /// Index is a VARIANT, so the same call accepts whatever key kinds the server supports,
        /// such as a position or a name. An unknown key comes back as an exception.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern void Remove([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Index);
        
        /// <summary>
        /// RemoveAll has no parameters, so nothing is marshaled beyond the call itself.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern void RemoveAll();
        
        /// <summary>
        /// Name and Width are required and Indexed is optional. Width travels in a VARIANT, so
        /// passing an int sends VT_I4, while a double would send VT_R8.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern Field AddStringField([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Name, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Width, [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Indexed);
        
        /// <summary>
        /// AddLogicalField follows the shape shared by the typed Add*Field calls: a required Name
        /// and an optional Indexed. Omitting Indexed sends a missing-argument VARIANT rather than
        /// false.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern Field AddLogicalField([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Name, [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Indexed);
        
        /// <summary>
        /// AddIntegerField has the same Name-plus-optional-Indexed shape at dispatch ID 8. It
        /// returns the new Field as an interface pointer.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern Field AddIntegerField([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Name, [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Indexed);
        
        /// <summary>
        /// AddSmallIntField has the same shape at dispatch ID 9.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern Field AddSmallIntField([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Name, [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Indexed);
        
        /// <summary>
        /// This is the only typed field method with three required arguments: Name, Precision and
        /// Decimals. All three must be supplied, in that order, before the optional Indexed. Each
        /// one is boxed into a VARIANT.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern Field AddNumericField([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Name, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Precision, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Decimals, [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Indexed);
        
        /// <summary>
        /// AddFloatField has the same Name-plus-optional-Indexed shape at dispatch ID 11.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern Field AddFloatField([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Name, [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Indexed);
        
        /// <summary>
        /// AddDateField has the same shape at dispatch ID 12, the highest ID among this class's
        /// regular methods.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern Field AddDateField([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Name, [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Indexed);
        
        /// <summary>
        /// This is the Fields enumerator at dispatch ID -4, adapted from IEnumVARIANT the same way
        /// as for Features. Each Current value is an object that needs a cast to Field.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FRestricted)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler))]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern System.Collections.IEnumerator GetEnumerator();
    }
    
    /// <summary>
    /// The FillPatternConstants defines the fill pattern values.
    /// </summary>
    public enum FillPatternConstants {
        
        /// <summary>
        /// miPatternNoFill is 0, so default(FillPatternConstants) equals it. The values run
        /// contiguously from 0 to 8, so (FillPatternConstants)9 compiles but names no member, and
        /// the server decides what it does with it.
        /// </summary>
        miPatternNoFill = 0,
        
        miPatternHollow = 1,
        
        miPatternSolid = 2,
        
        miPatternHorizontal = 3,
        
        miPatternVertical = 4,
        
        miPatternFDiag = 5,
        
        /// <summary>
        /// Member names are used exactly as written here. Only the integer reaches the server, so a
        /// rename would not affect interop but a renumbering would.
        /// </summary>
        miPatternFilBDiag = 6,
        
        miPatternCross = 7,
        
        /// <summary>
        /// miPatternDiagCross, 8, is the last and highest fill pattern value.
        /// </summary>
        miPatternDiagCross = 8,
    }
    
    /// <summary>
    /// The class Find provides methods to find features.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("436052C1-43E3-11D0-83EB-00AA00BD34FC")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class FindClass : CMapXLayerFind, Find {
        
        /// <summary>
        /// Address is marshaled as a BSTR; a null string is sent as a null BSTR. RefineBoundary is
        /// an optional VARIANT, and omitting it sends the missing-argument marker. The result is
        /// wrapped as the FindFeature interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern FindFeature Search([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Address, [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object RefineBoundary);
        
        /// <summary>
        /// SearchEx takes the same two arguments, marshaled the same way as in Search, but uses
        /// dispatch ID 11 and returns a FindResult interface instead of a FindFeature.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern FindResult SearchEx([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Address, [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object RefineBoundary);
    }
    
    /// <summary>
    /// The class FindFeature provides methods to update the found feature.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("436052C3-43E3-11D0-83EB-00AA00BD34FC")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class FindFeatureClass : CMapXFindFeature, FindFeature {
        
        /// <summary>
        /// Both parameters are optional, so Update() with no arguments sends two missing-argument
        /// VARIANTs, one for UpdateFeature and one for RowValues.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(65554)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern void Update([System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object UpdateFeature, [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object RowValues);
        
        /// <summary>
        /// Offset is the only method in this namespace with plain numeric parameters. deltaX and
        /// deltaY are passed by value as 8-byte doubles, with no VARIANT wrapping.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(65555)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern void Offset(double deltaX, double deltaY);
        
        /// <summary>
        /// Map is marshaled as an IDispatch pointer, so it must be a COM-visible object. A null
        /// reference is sent as a null pointer.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(65556)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern void Attach([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object Map);
        
        /// <summary>
        /// Clone returns the Feature interface rather than FindFeature. The dispatch IDs in this
        /// class run consecutively from 65554 to 65557, and each must match the type library.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(65557)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern Feature Clone();
    }
    
    /// <summary>
    /// The class FindMatches provides the collection of find matches.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("CF466D03-7FAB-11D2-8CE0-00207812C7EB")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class FindMatchesClass : CMapXFindMatches, FindMatches, System.Collections.IEnumerable {
        
        /// <summary>
        /// This is the hidden lookup for the match collection. It takes a VARIANT Index and returns
        /// a FindMatch interface. A bad index surfaces as an exception from the HRESULT.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
        public virtual extern FindMatch _Item([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Index);
        
        /// <summary>
        /// Dispatch ID -4 plus the custom marshaler makes this collection usable with `foreach`.
        /// Items arrive as object and need a cast to FindMatch.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FRestricted)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler))]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern System.Collections.IEnumerator GetEnumerator();
    }
    
    /// <summary>
    /// The class Geosets provides geoset properties and methods.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("984C9421-93BA-11D0-B374-444553540000")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class GeosetsClass : CMapXGeosets, Geosets, System.Collections.IEnumerable {
        
        /// <summary>
        /// This is the hidden lookup for the geoset collection. Index is a VARIANT, and the result
        /// is wrapped as the GeoSet interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
        public virtual extern GeoSet _Item([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Index);
        
        /// <summary>
        /// This is the geoset enumerator, adapted from IEnumVARIANT to IEnumerator by the custom
        /// marshaler.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FRestricted)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler))]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern System.Collections.IEnumerator GetEnumerator();
    }
    
    /// <summary>
    /// The GraduationConstants defines the graduation method used for Graduated symbols.
    /// </summary>
    public enum GraduationConstants {
        
        /// <summary>
        /// miGraduateBySquareRoot is 0, so an unassigned value of this type equals it. The three
        /// members are numbered 0, 1 and 2.
        /// </summary>
        miGraduateBySquareRoot = 0,
        
        miGraduateByConstant = 1,
        
        /// <summary>
        /// miGraduateByLogarithm, 2, is the highest value. Any larger cast integer matches no name
        /// here.
        /// </summary>
        miGraduateByLogarithm = 2,
    }
    
    /// <summary>
    /// The class IndividualValueCategories provides individual value category properties and methods.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("ECC81863-038E-11D1-9DC6-00AA00A478CB")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class IndividualValueCategoriesClass : CMapXIndividualValueCategoriesCollection, IndividualValueCategories, System.Collections.IEnumerable {
        
        /// <summary>
        /// This is the hidden lookup for individual value categories. It follows the same
        /// VARIANT-in, interface-out marshaling as the other `_Item` calls.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
        public virtual extern IndividualValueCategory _Item([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Index);
        
        /// <summary>
        /// This is the category enumerator at dispatch ID -4. Each item needs a cast to
        /// IndividualValueCategory.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FRestricted)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler))]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern System.Collections.IEnumerator GetEnumerator();
    }
    
    /// <summary>
    /// The IntersectionPointConstants defines which intersection points to return.
    /// </summary>
    public enum IntersectionPointConstants {
        
        /// <summary>
        /// This enum starts at 9, not 0. That means default(IntersectionPointConstants) is 0, which
        /// equals no member, so a field of this type left unassigned sends 0 to the server. Assign
        /// a member explicitly.
        /// </summary>
        miIntersectCrossings = 9,
        
        /// <summary>
        /// miIntersectCommon is 10. The members are contiguous from 9 to 11.
        /// </summary>
        miIntersectCommon = 10,
        
        /// <summary>
        /// miIntersectAll, 11, is the highest value in this enum.
        /// </summary>
        miIntersectAll = 11,
    }
    
    /// <summary>
    /// The IntersectionTestConstants defines how to perform intersection test on map.
    /// </summary>
    public enum IntersectionTestConstants {
        
        /// <summary>
        /// miIntersectCentroidWithinFeature is 0, so an unset value of this type equals it.
        /// </summary>
        miIntersectCentroidWithinFeature = 0,
        
        miIntersectFeature = 1,
        
        /// <summary>
        /// miIntersectEntirelyWithinFeature, 2, is the highest value in this enum.
        /// </summary>
        miIntersectEntirelyWithinFeature = 2,
    }
    
    /// <summary>
    /// The LabelAlongConstants defines how to place label row along non-point features.
    /// </summary>
    public enum LabelAlongConstants {
        
        /// <summary>
        /// miLabelAlongNone is 0, so default(LabelAlongConstants) equals it.
        /// </summary>
        miLabelAlongNone = 0,
        
        miLabelAlongParallel = 1,
        
        /// <summary>
        /// miLabelAlongMultiSegment, 2, is the highest value in this enum.
        /// </summary>
        miLabelAlongMultiSegment = 2,
    }
    
    /// <summary>
    /// The LabelChangedTypeConstants defines possible labels changed events.
    /// </summary>
    public enum LabelChangedTypeConstants {
        
        /// <summary>
        /// C# allows any int to be cast to this enum. A switch over it therefore needs a default
        /// branch, because a value outside 0 to 2 is still a legal LabelChangedTypeConstants.
        /// </summary>
        miLabelMove = 0,
        
        miLabelAdd = 1,
        
        /// <summary>
        /// miLabelSelectionChange, 2, is the highest value in this enum.
        /// </summary>
        miLabelSelectionChange = 2,
    }
    
    /// <summary>
    /// The class Labels provides label properties and methods.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("5246D2CB-5F52-436B-95B2-9E00D25A646A")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class LabelsClass : CMapXLabels, Labels, System.Collections.IEnumerable {
        
        /// <summary>
        /// This is the hidden label lookup. Index is a VARIANT, and the result is wrapped as the
        /// Label interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
        public virtual extern Label _Item([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Index);
        
        /// <summary>
        /// This is the label enumerator, which makes `foreach` over LabelsClass work. Items arrive
        /// typed as object.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FRestricted)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler))]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        public virtual extern System.Collections.IEnumerator GetEnumerator();
    }
    
    /// <summary>
    /// The LayerBeginAccessConstants defines whether or not to allow write access to a layer.
    /// </summary>
    public enum LayerBeginAccessConstants {
        
        /// <summary>
        /// miAccessRead is 0, so an unassigned value of this type equals it.
        /// </summary>
        miAccessRead = 0,
        
        /// <summary>
        /// miAccessReadWrite, 1, is the only other member. Any other cast integer names nothing
        /// here.
        /// </summary>
        miAccessReadWrite = 1,
    }
}
