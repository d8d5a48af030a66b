/*
 * Enumerations for player state, drawing mode and playback speed.
 */
using Data.Gis.Model.GeoObject.Geometries;

namespace Data.Gis.Model.BaseObject
{
    public enum TrackPlayerState
    {
        Play,
        Pause,
        Stop
    }

    public enum TrackPlayerDrawingType
    {
        DrawAllTrack = 0,
        DrawCurrentPart =1
    }

    /// <summary>
    /// The values are timer periods in milliseconds for each one-second tick. For example, x10 =
    /// 100 ms gives ten times normal speed. x60 is 17 ms, which is close to 1000/60.
    /// </summary>
    public enum TrackPlayerAcceleration
    {
        x1 = 1000, 
        x2 = 1000/2,
        x5 = 1000/5,
        x10 = 1000/10,
        x30 = 1000/30,
        x60 = 17
    }
}
