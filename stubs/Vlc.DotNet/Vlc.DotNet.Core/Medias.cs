// Stands in for Vlc.DotNet.Core.Medias 1.x (file and location media) over the native libVLC:
// a media keeps its source and options; with no decoder its length stays zero.
using System;
using System.Collections.Generic;

namespace Vlc.DotNet.Core.Medias
{
    public abstract class MediaBase
    {
        public List<string> Options { get; } = new List<string>();
        public TimeSpan Duration { get; protected set; }
        public event VlcEventHandler<MediaBase, int> ParsedChanged;

        public void AddOption(string option) { Options.Add(option); }
    }

    public class PathMedia : MediaBase
    {
        public PathMedia(string path) { Path = path; }
        public string Path { get; private set; }
    }

    public class LocationMedia : MediaBase
    {
        public LocationMedia(string location) { Location = location; }
        public string Location { get; private set; }
    }
}
