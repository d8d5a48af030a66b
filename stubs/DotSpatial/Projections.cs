// Stand-in for DotSpatial.Projections (DotSpatial library): only the WGS 1984 geographic system,
// written to the .prj file as ESRI WKT.
namespace DotSpatial.Projections
{
    public class ProjectionInfo
    {
        private readonly string esri;
        public ProjectionInfo(string esriString) { esri = esriString; }
        public string ToEsriString() { return esri; }
    }

    public static class KnownCoordinateSystems
    {
        public static class Geographic
        {
            public static class World
            {
                public static readonly ProjectionInfo WGS1984 = new ProjectionInfo(
                    "GEOGCS[\"GCS_WGS_1984\",DATUM[\"D_WGS_1984\",SPHEROID[\"WGS_1984\",6378137,298.257223563]],PRIMEM[\"Greenwich\",0],UNIT[\"Degree\",0.0174532925199433]]");
            }
        }
    }
}
