using System.Runtime.Serialization;

namespace Torsalin.Common.Querying.Filters
{
    /// <summary>
    /// Filter condition.
    /// </summary>
    [DataContract]
    public enum FilterCondition
    {
        /// <summary>
        /// None.
        /// </summary>
        [EnumMember]
        None,
        /// <summary>
        /// Equal.
        /// </summary>
        [EnumMember]
        Equal,
        /// <summary>
        /// Not equal.
        /// </summary>
        [EnumMember]
        NotEqual,
        /// <summary>
        /// More.
        /// </summary>
        [EnumMember]
        More,
        /// <summary>
        /// More or equal.
        /// </summary>
        [EnumMember]
        MoreOrEqual,
        /// <summary>
        /// Less.
        /// </summary>
        [EnumMember]
        Less,
        /// <summary>
        /// Less or equal.
        /// </summary>
        [EnumMember]
        LessOrEqual,
        /// <summary>
        /// Between: (from, to).
        /// </summary>
        [EnumMember]
        Between,
        /// <summary>
        /// Between then equal: [from, to).
        /// </summary>
        [EnumMember]
        EqualBetween,
        /// <summary>
        /// Between then equal: (from, to].
        /// </summary>
        [EnumMember]
        BetweenEqual,
        /// <summary>
        /// Between then equal: [from, to].
        /// </summary>
        [EnumMember]
        EqualBetweenEqual,
        /// <summary>
        /// Contains.
        /// </summary>
        [EnumMember]
        Contains,
        /// <summary>
        /// StartsWith.
        /// </summary>
        [EnumMember]
        StartsWith,
        /// <summary>
        ///  NotEndsWith
        /// </summary>
        [EnumMember]
        NotEndsWith,
        /// <summary>
        /// In.
        /// </summary>
        [EnumMember]
        In,
        /// <summary>
        ///  EndsWith
        /// </summary>
        [EnumMember]
        EndsWith,
        /// <summary>
        ///  NotContains
        /// </summary>
        [EnumMember]
        NotContains,
    }
}
