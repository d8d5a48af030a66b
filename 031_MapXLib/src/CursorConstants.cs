/*
 * Declares integer codes naming cursor shapes, numbered without gaps from 0 to 40, and gives the
 * enum a fixed GUID through the InteropServices attribute.
 */
using System;
using System.Runtime.InteropServices;

namespace MapXLib {

  /// <summary>
  /// The GUID gives the enum a fixed identity when it is described to COM, so changing it changes
  /// that identity.
  /// </summary>
  [Guid("E200EE61-E52B-11CF-8796-00AA00B7EF73")]
  public enum CursorConstants {
    /// <summary>
    /// Zero is the enum's default value, so an unset field of this type reads as miDefaultCursor.
    /// </summary>
    miDefaultCursor = 0,
    miArrowCursor = 1,
    miCrossCursor = 2,
    miIBeamCursor = 3,
    miIconCursor = 4,
    miSizeCursor = 5,
    miSizeNESWCursor = 6,
    miSizeNSCursor = 7,
    miSizeNWSECursor = 8,
    miSizeEWCursor = 9,
    miUpArrowCursor = 10,
    miHourglassCursor = 11,
    miNoDropCursor = 12,
    miArrowHourglassCursor = 13,
    miArrowQuestionCursor = 14,
    miSizeAllCursor = 15,
    miArrowToolCursor = 16,
    miPanCursor = 17,
    miCenterCursor = 18,
    miZoomInCursor = 19,
    miZoomOutCursor = 20,
    miSymbolCursor = 21,
    miTextCursor = 22,
    miSelectCursor = 23,
    miRadiusSelectCursor = 24,
    miRectSelectCursor = 25,
    miRegionSelectCursor = 26,
    miInfoCursor = 27,
    miSelectPlusCursor = 28,
    miSelectRadiusPlusCursor = 29,
    miSelectRectPlusCursor = 30,
    miSelectRegionPlusCursor = 31,
    miSelectMinusCursor = 32,
    miSelectRadiusMinusCursor = 33,
    miSelectRectMinusCursor = 34,
    miSelectRegionMinusCursor = 35,
    miLabelCursor = 36,
    miDrilldownExpandCursor = 37,
    miDrilldownContractCursor = 38,
    miInfoCursorOld = 39,
    miCustomCursor = 40
  }
}
