/*
 * Integer codes naming the kind of change made to an annotation.
 */
namespace MapXLib
{
    public enum AnnotationChangedTypeConstants
    {
        miAddAnnotation = 0,
        miDeleteAnnotation = 1,
        miSelectAnnotation = 2,
        miEditAnnotation = 3,
    }
}
