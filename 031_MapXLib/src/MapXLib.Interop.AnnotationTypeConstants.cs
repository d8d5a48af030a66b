/*
 * Annotation kinds with fixed codes 1 and 6; other values have no name.
 */
namespace MapXLib
{
    public enum AnnotationTypeConstants
    {
        miSymbolAnnotation = 1,
        miTextAnnotation = 6,
    }
}
