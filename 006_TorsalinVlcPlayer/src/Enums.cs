/*
 * Codec names for video and audio, and the two VLC control hosting kinds.
 */
namespace Torsalin.VlcPlayer
{
    public enum VideoCodec
    {
        WMV2,
        WMV1,
        MJPG,
        mp1v,
        mp2v
    }

    public enum AudioCodec
    {
        mp3
    }

    public enum VlcControlType
    {
        WPF,
        WinForm
    }
}
