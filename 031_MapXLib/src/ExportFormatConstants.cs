/*
 * Declares integer codes 0 to 6 naming image or metafile export formats.
 */
namespace MapXLib {
  public enum ExportFormatConstants {
    miFormatWMF = 0,
    miFormatBMP = 1,
    miFormatGIF = 2,
    miFormatJPEG = 3,
    miFormatTIF = 4,
    miFormatPNG = 5,
    miFormatPSD = 6
  }
}
