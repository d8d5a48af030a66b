// Stands in for Vlc.DotNet.Core 1.x (VlcContext, events, IVlcControl) over the native libVLC,
// which is not on this machine: the context only records its options, nothing is loaded.
using System;
using System.Collections.Generic;

namespace Vlc.DotNet.Core
{
    public static class VlcContext
    {
        public static bool IsInitialized { get; private set; }
        public static string LibVlcDllsPath { get; set; }
        public static string LibVlcPluginsPath { get; set; }
        public static VlcStartupOptions StartupOptions { get; } = new VlcStartupOptions();

        public static void Initialize() { IsInitialized = true; }

        public static void CloseAll() { IsInitialized = false; }
    }

    public class VlcStartupOptions
    {
        public bool IgnoreConfig { get; set; }
        public List<string> Options { get; } = new List<string>();
        public void AddOption(string option) { Options.Add(option); }
    }

    public class VlcEventArgs<TData> : EventArgs
    {
        public VlcEventArgs(TData data) { Data = data; }
        public TData Data { get; private set; }
    }

    public delegate void VlcEventHandler<TSender, TData>(TSender sender, VlcEventArgs<TData> e);

    public interface IVlcControl : IDisposable
    {
        Medias.MediaBase Media { get; set; }
        bool IsPlaying { get; }
        bool IsPaused { get; }
        bool IsSeekable { get; }
        float Position { get; set; }
        TimeSpan Time { get; }
        void Play();
        void Pause();
        void Stop();
        event VlcEventHandler<IVlcControl, EventArgs> Playing;
        event VlcEventHandler<IVlcControl, EventArgs> Stopped;
    }

    /// <summary>The player state both controls share: no frames are decoded, play/pause/stop only change state and raise the events.</summary>
    public class VlcPlayerState
    {
        public Medias.MediaBase Media { get; set; }
        public bool IsPlaying { get; private set; }
        public bool IsPaused { get; private set; }
        public float Position { get; set; }
        public TimeSpan Time { get { return TimeSpan.FromMilliseconds((Media == null ? 0 : Media.Duration.TotalMilliseconds) * Position); } }
        public AudioProperties AudioProperties { get; } = new AudioProperties { Volume = 100 };

        public void Play(IVlcControl sender, VlcEventHandler<IVlcControl, EventArgs> playing)
        {
            if (Media == null) return;
            IsPlaying = true; IsPaused = false;
            playing?.Invoke(sender, new VlcEventArgs<EventArgs>(EventArgs.Empty));
        }

        public void Pause()
        {
            if (IsPlaying || IsPaused) { IsPaused = IsPlaying; IsPlaying = !IsPlaying; }
        }

        public void Stop(IVlcControl sender, VlcEventHandler<IVlcControl, EventArgs> stopped)
        {
            if (!IsPlaying && !IsPaused) return;
            IsPlaying = IsPaused = false; Position = 0;
            stopped?.Invoke(sender, new VlcEventArgs<EventArgs>(EventArgs.Empty));
        }
    }

    public class AudioProperties
    {
        public int Volume { get; set; }
        public bool IsMute { get; set; }
    }
}
