/*
 * Hands back the one shared GElevation instance whatever elevation source is asked for.
 */
namespace Data.Gis.Services.Converters.Gpx
{
    public class ElevationAlg
    {
        static GElevation gEle = new GElevation();

        public static IElevation GetElevation(ElevationSource eleSource)
        {
            IElevation retAlg = gEle;
            return retAlg;
        }
    }
}
