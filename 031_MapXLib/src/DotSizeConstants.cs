/*
 * Declares two dot size codes: 0 is small and 1 is large.
 */
namespace MapXLib {
  public enum DotSizeConstants {
    miDotSizeSmall = 0,
    miDotSizeLarge = 1
  }
}
