/*
 * Declares integer codes naming the kind of source a dataset is built from.
 */
namespace MapXLib {
  public enum DatasetTypeConstants {
    miDataSetDAO = 1,
    miDataSetODBC = 2,
    miDataSetUnbound = 3,
    miDataSetGlobalHandle = 4,
    miDataSetOLEData = 5,
    miDataSetLayer = 6,
    miDataSetNotesView = 7,
    miDataSetNotesQuery = 8,
    miDataSetSafeArray = 9,
    /// <summary>
    /// Values jump to 1010–1013 here, so range checks cannot assume a dense range.
    /// </summary>
    miDataSetDelphi = 1010,
    miDataSetDelphi4 = 1011,
    miDataSetDelphi5 = 1012,
    miDataSetDelphi6 = 1013,
    miDataSetADO = 12,
    miDataSetRDO = 13,
    miDatasetXML = 14,
    miDataSetOCI = 15
  }
}
