namespace Torsalin.Common.Reporting
{
    using DocumentFormat.OpenXml.Drawing;

    /// <summary>
    /// Builds the theme of report workbooks that come without one.
    /// </summary>
    internal static class ThemeFactory
    {
        private const string SolidFill = "<a:solidFill><a:schemeClr val=\"phClr\"/></a:solidFill>";
        private const string Line = "<a:ln w=\"9525\">" + SolidFill + "</a:ln>";
        private const string Effect = "<a:effectStyle><a:effectLst/></a:effectStyle>";

        /// <summary>
        /// The plain Office colours with Calibri/Cambria fonts and solid fills and lines.
        /// </summary>
        public static Theme CreateRalvalorTheme()
        {
            string[] colors = { "dk2:1F497D", "lt2:EEECE1", "accent1:4F81BD", "accent2:C0504D", "accent3:9BBB59", "accent4:8064A2", "accent5:4BACC6", "accent6:F79646", "hlink:0000FF", "folHlink:800080" };
            var scheme = "<a:dk1><a:sysClr val=\"windowText\" lastClr=\"000000\"/></a:dk1><a:lt1><a:sysClr val=\"window\" lastClr=\"FFFFFF\"/></a:lt1>";
            foreach (var color in colors)
            {
                var parts = color.Split(':');
                scheme += string.Format("<a:{0}><a:srgbClr val=\"{1}\"/></a:{0}>", parts[0], parts[1]);
            }
            return new Theme(
                "<a:theme xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" name=\"Ralvalor\"><a:themeElements>" +
                "<a:clrScheme name=\"Ralvalor\">" + scheme + "</a:clrScheme>" +
                "<a:fontScheme name=\"Ralvalor\"><a:majorFont><a:latin typeface=\"Cambria\"/><a:ea typeface=\"\"/><a:cs typeface=\"\"/></a:majorFont>" +
                "<a:minorFont><a:latin typeface=\"Calibri\"/><a:ea typeface=\"\"/><a:cs typeface=\"\"/></a:minorFont></a:fontScheme>" +
                "<a:fmtScheme name=\"Ralvalor\"><a:fillStyleLst>" + SolidFill + SolidFill + SolidFill + "</a:fillStyleLst>" +
                "<a:lnStyleLst>" + Line + Line + Line + "</a:lnStyleLst>" +
                "<a:effectStyleLst>" + Effect + Effect + Effect + "</a:effectStyleLst>" +
                "<a:bgFillStyleLst>" + SolidFill + SolidFill + SolidFill + "</a:bgFillStyleLst></a:fmtScheme>" +
                "</a:themeElements><a:objectDefaults/><a:extraClrSchemeLst/></a:theme>");
        }
    }
}
