namespace Torsalin.Common.Querying
{
    // Generic wrappers DynamicTypeToAnonymousConverter names the supported property types by
    // ("<StringType`1,IntType`1>"): only their names are read.

    /// <summary> Обёртка строкового свойства динамического типа. </summary>
    public class StringType<T> { }

    /// <summary> Обёртка целого свойства динамического типа. </summary>
    public class IntType<T> { }

    /// <summary> Обёртка логического свойства динамического типа. </summary>
    public class BoolType<T> { }

    /// <summary> Обёртка свойства даты динамического типа. </summary>
    public class DateTimeType<T> { }
}
