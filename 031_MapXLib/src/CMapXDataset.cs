/*
 * Declares part of a COM dispatch interface for a dataset. It exposes a refresh call, a cell
 * lookup by row and column, per-row accessors, and a call that adds a field from a name and an
 * expression string.
 */
#pragma warning disable CS1591

namespace MapXLib
{
    using System.Runtime.InteropServices;
    
    [GuidAttribute("77306D51-5C82-11CF-8795-00AA00B7EF73")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    [ComImportAttribute()]
    public partial interface CMapXDataset
    {
        [DispIdAttribute(8)]
        void Refresh();
        
        /// <summary>
        /// DispId 0 makes this the object's default value member. Row and Column travel as
        /// VARIANTs, so marshaling accepts a number or a string for either, and the cell comes back
        /// as an object.
        /// </summary>
        [DispIdAttribute(0)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object get__Value(
                    [MarshalAs(UnmanagedType.Struct)]
                    object Row, 
                    [MarshalAs(UnmanagedType.Struct)]
                    object Column);
        
        /// <summary>
        /// The row key is a VARIANT, as in the value lookup, and the result arrives as an interface
        /// pointer typed SourceRows.
        /// </summary>
        [DispIdAttribute(10)]
        [return: MarshalAs(UnmanagedType.Interface)]
        SourceRows get_SourceRows(
                    [MarshalAs(UnmanagedType.Struct)]
                    object Row);
        
        [DispIdAttribute(13)]
        [return: MarshalAs(UnmanagedType.Interface)]
        RowValues get_RowValues(
                    [MarshalAs(UnmanagedType.Struct)]
                    object Row);
        
        /// <summary>
        /// Both strings are marshaled as BSTRs, and a null string goes across as a null BSTR.
        /// </summary>
        [DispIdAttribute(14)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Field AddField(
                    [MarshalAs(UnmanagedType.BStr)]
                    string Name, 
                    [MarshalAs(UnmanagedType.BStr)]
                    string Expression);
    }
}
#pragma warning restore CS1591
