using System;

namespace Torsalin.Forms.StartClient;

public interface IUpdateLauncher
{
    bool IsUpdateLoaded { get; }
    bool IsUpdateLoading { get; }
    /// <summary>
    /// Returns an int rather than a bool, so callers should not treat the value as a plain yes or
    /// no.
    /// </summary>
    int CheckAvalibleUpdate();
    void StartUpdate();
    /// <summary>
    /// The callback receives progress values while the downloaded update is checked.
    /// </summary>
    bool CheckDownloadedUpdate(Action<int> progress);
}
