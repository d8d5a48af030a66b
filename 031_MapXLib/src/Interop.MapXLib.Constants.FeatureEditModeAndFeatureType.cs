/*
 * Declares codes for feature edit modes and for kinds of feature.
 */
namespace MapXLib {
  /// <summary>
  /// Members are distinct powers of two (1, 2, 4, 8, 64), so a bitwise OR of several keeps each one
  /// recoverable.
  /// </summary>
  public enum FeatureEditModeConstants {
    miEditModeFeature = 1,
    miEditModeNode = 2,
    miMoveDuplicateNodes = 4,
    miDeleteDuplicateNodes = 8,
    miEditModeAddNode = 64
  }

  public enum FeatureTypeConstants {
    miFeatureTypeRegion = 0,
    miFeatureTypeLine = 1,
    miFeatureTypeSymbol = 2,
    miFeatureTypeMixed = 3,
    miFeatureTypeUnknown = 4,
    miFeatureTypeText = 5,
    miFeatureTypeNull = 6,
    miFeatureTypeMultipoint = 7,
    miFeatureTypeCollection = 8
  }
}
