namespace Torsalin.Gis.MapX.Properties
{
    using System.Drawing;

    /// <summary>
    /// Images of the part's toolbar and map symbols. The part ships no image files, so each one
    /// is a blank transparent 32x32 picture.
    /// </summary>
    internal static class Resources
    {
        private static Bitmap Blank() { return new Bitmap(32, 32); }

        internal static Bitmap F32_16c { get { return Blank(); } }
        internal static Bitmap Folder32x32 { get { return Blank(); } }
        internal static Bitmap Hand_32 { get { return Blank(); } }
        internal static Bitmap Info256a { get { return Blank(); } }
        internal static Bitmap KPO1 { get { return Blank(); } }
        internal static Bitmap KPO2 { get { return Blank(); } }
        internal static Bitmap KPO3 { get { return Blank(); } }
        internal static Bitmap KPO4 { get { return Blank(); } }
        internal static Bitmap KPO5 { get { return Blank(); } }
        internal static Bitmap RulerHS { get { return Blank(); } }
        internal static Bitmap Ruler_2_32 { get { return Blank(); } }
        internal static Bitmap _2_fire { get { return Blank(); } }
        internal static Bitmap _2_fire_nalet { get { return Blank(); } }
        internal static Bitmap _3_fire { get { return Blank(); } }
        internal static Bitmap _3_fire_nalet { get { return Blank(); } }
        internal static Bitmap _4_fire { get { return Blank(); } }
        internal static Bitmap _4_fire_nalet { get { return Blank(); } }
        internal static Bitmap aero_arrow_l_32 { get { return Blank(); } }
        internal static Bitmap brasario { get { return Blank(); } }
        internal static Bitmap camera { get { return Blank(); } }
        internal static Bitmap camera2 { get { return Blank(); } }
        internal static Bitmap check2__2_ { get { return Blank(); } }
        internal static Bitmap delete2 { get { return Blank(); } }
        internal static Bitmap find { get { return Blank(); } }
        internal static Bitmap fire_black { get { return Blank(); } }
        internal static Bitmap fire_black_nalet { get { return Blank(); } }
        internal static Bitmap fire_green { get { return Blank(); } }
        internal static Bitmap fire_green_nalet { get { return Blank(); } }
        internal static Bitmap fire_kchs { get { return Blank(); } }
        internal static Bitmap fire_kchs_nalet { get { return Blank(); } }
        internal static Bitmap fire_red { get { return Blank(); } }
        internal static Bitmap fire_red_nalet { get { return Blank(); } }
        internal static Bitmap flag_red32 { get { return Blank(); } }
        internal static Bitmap foto_points { get { return Blank(); } }
        internal static Bitmap info32 { get { return Blank(); } }
        internal static Bitmap information_1 { get { return Blank(); } }
        internal static Bitmap preferences { get { return Blank(); } }
        internal static Bitmap preferences32 { get { return Blank(); } }
        internal static Bitmap preferences_1 { get { return Blank(); } }
        internal static Bitmap preferences_2 { get { return Blank(); } }
        internal static Bitmap stock_draw_selection { get { return Blank(); } }
        internal static Bitmap stock_zoom_shift { get { return Blank(); } }
        internal static Bitmap text_tree { get { return Blank(); } }
        internal static Bitmap zoom_in { get { return Blank(); } }
        internal static Bitmap zoom_in32 { get { return Blank(); } }
        internal static Bitmap zoom_out { get { return Blank(); } }
        internal static Bitmap zoom_out32 { get { return Blank(); } }
    }
}
