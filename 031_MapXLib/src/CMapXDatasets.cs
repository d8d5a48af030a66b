/*
 * Declares part of a COM dispatch interface for a collection of datasets. Callers can add a
 * dataset from a type and a source, look one up, test for one, remove one or all, restore one by
 * name, and enumerate the set with foreach. Index arguments are passed as VARIANTs, which leaves
 * the accepted key kinds to the object.
 */
#pragma warning disable CS1591

namespace MapXLib
{
    using System.Runtime.InteropServices;
    using System.Collections;

    [GuidAttribute("77306D4E-5C82-11CF-8795-00AA00B7EF73")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    [ComImportAttribute()]
    public partial interface CMapXDatasets : System.Collections.IEnumerable
    {
        /// <summary>
        /// Type and SourceData are required, and the six trailing arguments are optional. Any
        /// argument left out reaches the object as a missing VARIANT. Because the arguments are
        /// positional, passing Dynamic alone needs a named argument.
        /// </summary>
        [DispIdAttribute(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Dataset Add(
                    DatasetTypeConstants Type, 
                    [MarshalAs(UnmanagedType.Struct)]
                    object SourceData, 
                    [Optional()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object Name, 
                    [Optional()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object GeoField, 
                    [Optional()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object SecondaryGeoField, 
                    [Optional()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object BindLayer, 
                    [Optional()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object Fields, 
                    [Optional()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object Dynamic);
        
        /// <summary>
        /// FHidden keeps this accessor out of type browsers. It takes the same VARIANT index as
        /// Remove and Contains and returns the match typed as Dataset.
        /// </summary>
        [DispIdAttribute(3)]
        [TypeLibFuncAttribute(TypeLibFuncFlags.FHidden)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Dataset _Item(
                    [MarshalAs(UnmanagedType.Struct)]
                    object Index);
        
        [DispIdAttribute(4)]
        void Remove(
                    [MarshalAs(UnmanagedType.Struct)]
                    object Index);
        
        /// <summary>
        /// Name goes across as a BSTR, while SourceData is a required VARIANT, the same as in Add.
        /// </summary>
        [DispIdAttribute(5)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Dataset Restore(
                    [MarshalAs(UnmanagedType.BStr)]
                    string Name, 
                    [MarshalAs(UnmanagedType.Struct)]
                    object SourceData);
        
        [DispIdAttribute(6)]
        void RemoveAll();
        
        [DispIdAttribute(8)]
        bool Contains(
                    [MarshalAs(UnmanagedType.Struct)]
                    object Index);
        
        /// <summary>
        /// As in the other collection interface, DispId -4 returns an IEnumVARIANT, which the
        /// custom marshaler adapts to IEnumerator for foreach.
        /// </summary>
        [DispIdAttribute(-4)]
        [TypeLibFuncAttribute(TypeLibFuncFlags.FRestricted)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();
    }
}
#pragma warning restore CS1591
