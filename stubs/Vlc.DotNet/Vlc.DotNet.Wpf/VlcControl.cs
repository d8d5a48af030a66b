// Stands in for Vlc.DotNet.Wpf 1.x VlcControl (the player rendering into a WPF ImageSource) over
// the native libVLC: no frames are decoded, so VideoSource stays what it is set to.
using System;
using System.ComponentModel;
using System.Windows.Media;
using Vlc.DotNet.Core;
using Vlc.DotNet.Core.Medias;

namespace Vlc.DotNet.Wpf
{
    public class VlcControl : IVlcControl, INotifyPropertyChanged
    {
        private readonly VlcPlayerState state = new VlcPlayerState();
        private ImageSource videoSource;

        /// <summary>Setting a media starts it, as the library does.</summary>
        public MediaBase Media { get { return state.Media; } set { state.Media = value; Play(); } }
        public bool IsPlaying { get { return state.IsPlaying; } }
        public bool IsPaused { get { return state.IsPaused; } }
        public bool IsSeekable { get { return Media is PathMedia; } }
        public float Position { get { return state.Position; } set { state.Position = value; } }
        public TimeSpan Time { get { return state.Time; } }
        public AudioProperties AudioProperties { get { return state.AudioProperties; } }
        public VideoProperties VideoProperties { get; } = new VideoProperties();

        public ImageSource VideoSource
        {
            get { return videoSource; }
            set { videoSource = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("VideoSource")); }
        }

        public void Play() { state.Play(this, Playing); }
        public void Pause() { state.Pause(); }
        public void Stop() { state.Stop(this, Stopped); }
        public void Dispose() { Stop(); }

        public event VlcEventHandler<IVlcControl, EventArgs> Playing;
        public event VlcEventHandler<IVlcControl, EventArgs> Stopped;
        public event PropertyChangedEventHandler PropertyChanged;
    }

    public class VideoProperties
    {
        public float Scale { get; set; }
    }
}
