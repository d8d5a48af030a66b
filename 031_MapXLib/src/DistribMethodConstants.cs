/*
 * Declares integer codes 0 to 4 that choose how values are split into ranges.
 */
namespace MapXLib {
  public enum DistribMethodConstants {
    miCustomRanges = 0,
    miEqualCountPerRange = 1,
    miEqualRangeSize = 2,
    miNaturalBreak = 3,
    miStandardDeviation = 4
  }
}
