// Stand-in for Stimulsoft.Report.Components (Stimulsoft Reports, not served by any registry).
using System.Collections.Generic;
using System.Drawing;

namespace Stimulsoft.Report.Components
{
    public class StiWatermark
    {
        public Image Image { get; set; }

        public bool ImageStretch { get; set; }

        public string Text { get; set; }
    }

    public class StiPage
    {
        public StiPage()
        {
            Watermark = new StiWatermark();
        }

        public StiWatermark Watermark { get; private set; }
    }

    public class StiPagesCollection : List<StiPage>
    {
    }
}
