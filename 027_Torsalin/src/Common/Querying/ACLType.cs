using System.ComponentModel;
using Torsalin.Common.Collections;


namespace Torsalin.Common.Querying
{
    /// <summary>
    /// Declared order runs from no restriction, through type and object level, to rights taken from
    /// a parent.
    /// </summary>
    public enum ACLType
    {
        /// <summary>
        /// Всем можно
        /// </summary>
        [EnumDisplayName("Всем можно"), Description("Всем можно")]
        No,

        /// <summary>
        /// Права к типу
        /// </summary>
        [EnumDisplayName("Права к типу"), Description("Права к типу")]
        ByType,

        /// <summary>
        /// Права к объектам
        /// </summary>
        [EnumDisplayName("Права к объектам"), Description("Права к объектам")]
        ByObject,

        /// <summary>
        /// Права наследуются
        /// </summary>
        [EnumDisplayName("Права наследуются"), Description("Права наследуются")]
        ByParent
    }
}
