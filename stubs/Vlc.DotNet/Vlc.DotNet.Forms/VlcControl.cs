// Stands in for Vlc.DotNet.Forms 1.x VlcControl (the player in a Windows Forms control) over the
// native libVLC: an empty panel whose playback is the state kept in VlcPlayerState.
using System;
using Vlc.DotNet.Core;
using Vlc.DotNet.Core.Medias;

namespace Vlc.DotNet.Forms
{
    public class VlcControl : System.Windows.Forms.Control, IVlcControl
    {
        private readonly VlcPlayerState state = new VlcPlayerState();

        /// <summary>Setting a media starts it, as the library does.</summary>
        public MediaBase Media { get { return state.Media; } set { state.Media = value; Play(); } }
        public bool IsPlaying { get { return state.IsPlaying; } }
        public bool IsPaused { get { return state.IsPaused; } }
        public bool IsSeekable { get { return Media is PathMedia; } }
        public float Position { get { return state.Position; } set { state.Position = value; } }
        public TimeSpan Time { get { return state.Time; } }
        public AudioProperties AudioProperties { get { return state.AudioProperties; } }

        public void Play() { state.Play(this, Playing); }
        public void Pause() { state.Pause(); }
        public void Stop() { state.Stop(this, Stopped); }

        public event VlcEventHandler<IVlcControl, EventArgs> Playing;
        public event VlcEventHandler<IVlcControl, EventArgs> Stopped;
    }
}
