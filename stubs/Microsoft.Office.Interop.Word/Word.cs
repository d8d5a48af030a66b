// Stand-in for the Microsoft Word primary interop assembly (Microsoft.Office.Interop.Word): only the
// members the BKPO report writer (MSWORD) calls. The types are COM imports as in the real assembly;
// Word is not installed here, so creating the application fails as it does on a machine without Word.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    public enum WdWindowState { wdWindowStateNormal = 0, wdWindowStateMaximize = 1, wdWindowStateMinimize = 2 }
    public enum WdReplace { wdReplaceNone = 0, wdReplaceOne = 1, wdReplaceAll = 2 }
    public enum WdUnderline { wdUnderlineNone = 0, wdUnderlineSingle = 1 }
    public enum WdParagraphAlignment { wdAlignParagraphLeft = 0, wdAlignParagraphCenter = 1, wdAlignParagraphRight = 2, wdAlignParagraphJustify = 3 }
    public enum WdCellVerticalAlignment { wdCellAlignVerticalTop = 0, wdCellAlignVerticalCenter = 1, wdCellAlignVerticalBottom = 3 }
    public enum WdColor { wdColorAutomatic = -16777216, wdColorBlack = 0, wdColorWhite = 16777215 }
    public enum WdOrientation { wdOrientPortrait = 0, wdOrientLandscape = 1 }

    [ComImport, Guid("8D6C2B0A-4E57-4C1E-9A55-0B1D5E3A0001"), CoClass(typeof(ApplicationClass))]
    public interface Application
    {
        string Caption { get; set; }
        Options Options { get; }
        Documents Documents { get; }
        Selection Selection { get; }
        Document ActiveDocument { get; }
        WdWindowState WindowState { get; set; }
        bool Visible { get; set; }
        void Quit([Optional] ref object SaveChanges, [Optional] ref object OriginalFormat, [Optional] ref object RouteDocument);
    }

    [ComImport, Guid("8D6C2B0A-4E57-4C1E-9A55-0B1D5E3A0002"), ClassInterface(ClassInterfaceType.None)]
    public class ApplicationClass : Application
    {
        public virtual extern string Caption { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        public virtual extern Options Options { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
        public virtual extern Documents Documents { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
        public virtual extern Selection Selection { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
        public virtual extern Document ActiveDocument { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
        public virtual extern WdWindowState WindowState { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        public virtual extern bool Visible { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void Quit([Optional] ref object SaveChanges, [Optional] ref object OriginalFormat, [Optional] ref object RouteDocument);
    }

    [ComImport, Guid("8D6C2B0A-4E57-4C1E-9A55-0B1D5E3A0003")]
    public interface Options { bool Pagination { get; set; } }

    [ComImport, Guid("8D6C2B0A-4E57-4C1E-9A55-0B1D5E3A0004")]
    public interface Documents
    {
        int Count { get; }
        Document Add([Optional] ref object Template, [Optional] ref object NewTemplate, [Optional] ref object DocumentType, [Optional] ref object Visible);
    }

    [ComImport, Guid("8D6C2B0A-4E57-4C1E-9A55-0B1D5E3A0005")]
    public interface Document
    {
        Range Content { get; }
        Tables Tables { get; }
        InlineShapes InlineShapes { get; }
        PageSetup PageSetup { get; }
        void Close([Optional] ref object SaveChanges, [Optional] ref object OriginalFormat, [Optional] ref object RouteDocument);
        void SaveAs([Optional] ref object FileName, [Optional] ref object FileFormat);
    }

    [ComImport, Guid("8D6C2B0A-4E57-4C1E-9A55-0B1D5E3A001D")]
    public interface PageSetup { WdOrientation Orientation { get; set; } }

    [ComImport, Guid("8D6C2B0A-4E57-4C1E-9A55-0B1D5E3A0006")]
    public interface DocumentClass : Document { }

    [ComImport, Guid("8D6C2B0A-4E57-4C1E-9A55-0B1D5E3A0007")]
    public interface _Selection
    {
        Range Range { get; }
        int Start { get; set; }
        int End { get; set; }
        string Text { get; set; }
        Find Find { get; }
        Font Font { get; }
        ParagraphFormat ParagraphFormat { get; }
        void SetRange(int Start, int End);
        void InsertAfter(string Text);
        int MoveRight([Optional] ref object Unit, [Optional] ref object Count, [Optional] ref object Extend);
    }

    [ComImport, Guid("8D6C2B0A-4E57-4C1E-9A55-0B1D5E3A0008")]
    public interface Selection : _Selection { }

    [ComImport, Guid("8D6C2B0A-4E57-4C1E-9A55-0B1D5E3A0009")]
    public interface SelectionClass : Selection { }

    [ComImport, Guid("8D6C2B0A-4E57-4C1E-9A55-0B1D5E3A000A")]
    public interface Range
    {
        int Start { get; set; }
        int End { get; set; }
        string Text { get; set; }
        Find Find { get; }
        Shading Shading { get; }
        Borders Borders { get; }
        Font Font { get; }
        ParagraphFormat ParagraphFormat { get; }
        Paragraphs Paragraphs { get; }
        Words Words { get; }
        Characters Characters { get; }
        Tables Tables { get; }
        void SetRange(int Start, int End);
        void Collapse([Optional] ref object Direction);
        void InsertAfter(string Text);
        void Select();
    }

    [ComImport, Guid("8D6C2B0A-4E57-4C1E-9A55-0B1D5E3A000B")]
    public interface Paragraphs { Paragraph this[int Index] { get; } }

    [ComImport, Guid("8D6C2B0A-4E57-4C1E-9A55-0B1D5E3A000C")]
    public interface Paragraph { Range Range { get; } }

    [ComImport, Guid("8D6C2B0A-4E57-4C1E-9A55-0B1D5E3A000D")]
    public interface Words { Range this[int Index] { get; } }

    [ComImport, Guid("8D6C2B0A-4E57-4C1E-9A55-0B1D5E3A000E")]
    public interface Characters { Range this[int Index] { get; } }

    [ComImport, Guid("8D6C2B0A-4E57-4C1E-9A55-0B1D5E3A000F")]
    public interface Find
    {
        string Text { get; set; }
        bool Found { get; }
        Replacement Replacement { get; }
        void ClearFormatting();
        bool Execute([Optional] ref object FindText, [Optional] ref object MatchCase, [Optional] ref object MatchWholeWord,
                     [Optional] ref object MatchWildcards, [Optional] ref object MatchSoundsLike, [Optional] ref object MatchAllWordForms,
                     [Optional] ref object Forward, [Optional] ref object Wrap, [Optional] ref object Format,
                     [Optional] ref object ReplaceWith, [Optional] ref object Replace, [Optional] ref object MatchKashida,
                     [Optional] ref object MatchDiacritics, [Optional] ref object MatchAlefHamza, [Optional] ref object MatchControl);
    }

    [ComImport, Guid("8D6C2B0A-4E57-4C1E-9A55-0B1D5E3A0010")]
    public interface Replacement { string Text { get; set; } }

    [ComImport, Guid("8D6C2B0A-4E57-4C1E-9A55-0B1D5E3A0011")]
    public interface Font
    {
        string Name { get; set; }
        float Size { get; set; }
        int Bold { get; set; }
        int Italic { get; set; }
        WdUnderline Underline { get; set; }
    }

    [ComImport, Guid("8D6C2B0A-4E57-4C1E-9A55-0B1D5E3A0012")]
    public interface ParagraphFormat { WdParagraphAlignment Alignment { get; set; } }

    [ComImport, Guid("8D6C2B0A-4E57-4C1E-9A55-0B1D5E3A0013")]
    public interface Shading { WdColor BackgroundPatternColor { get; set; } }

    [ComImport, Guid("8D6C2B0A-4E57-4C1E-9A55-0B1D5E3A0014")]
    public interface Borders { int Enable { get; set; } }

    [ComImport, Guid("8D6C2B0A-4E57-4C1E-9A55-0B1D5E3A0015")]
    public interface Tables
    {
        int Count { get; }
        Table Item(int Index);
        Table Add(Range Range, int NumRows, int NumColumns, [Optional] ref object DefaultTableBehavior, [Optional] ref object AutoFitBehavior);
    }

    [ComImport, Guid("8D6C2B0A-4E57-4C1E-9A55-0B1D5E3A0016")]
    public interface Table
    {
        Range Range { get; }
        Rows Rows { get; }
        float PreferredWidth { get; set; }
        Cell Cell(int Row, int Column);
    }

    [ComImport, Guid("8D6C2B0A-4E57-4C1E-9A55-0B1D5E3A0017")]
    public interface Rows
    {
        int Count { get; }
        float Height { get; set; }
        Row Item(int Index);
    }

    [ComImport, Guid("8D6C2B0A-4E57-4C1E-9A55-0B1D5E3A0018")]
    public interface Row { Cells Cells { get; } }

    [ComImport, Guid("8D6C2B0A-4E57-4C1E-9A55-0B1D5E3A0019")]
    public interface Cells
    {
        int Count { get; }
        Cell Item(int Index);
    }

    [ComImport, Guid("8D6C2B0A-4E57-4C1E-9A55-0B1D5E3A001A")]
    public interface Cell
    {
        Range Range { get; }
        Shading Shading { get; }
        float Width { get; set; }
        float Height { get; set; }
        WdCellVerticalAlignment VerticalAlignment { get; set; }
        void Merge(Cell MergeTo);
    }

    [ComImport, Guid("8D6C2B0A-4E57-4C1E-9A55-0B1D5E3A001B")]
    public interface InlineShapes
    {
        int Count { get; }
        InlineShape Item(int Index);
        InlineShape AddPicture(string FileName, [Optional] ref object LinkToFile, [Optional] ref object SaveWithDocument, [Optional] ref object Range);
    }

    [ComImport, Guid("8D6C2B0A-4E57-4C1E-9A55-0B1D5E3A001C")]
    public interface InlineShape
    {
        float Height { get; set; }
        float Width { get; set; }
    }
}
