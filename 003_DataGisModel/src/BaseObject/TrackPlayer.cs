/*
 * Replays recorded tracks over time on a System.Threading.Timer. Each tick moves a virtual clock
 * forward by one second and rebuilds the played copy of each track from the source points whose
 * time has been reached. Acceleration is the timer period in milliseconds, so a shorter period
 * means faster playback. Ticks run on thread-pool threads, so OnTimeChanged and OnNeedMove are
 * raised there, not on the caller's thread. Play, Pause and Stop only restart, halt or reset the
 * timer and the clock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Data.Gis.Model.GeoObject.Geometries;
using Data.Gis.Model.Style;

namespace Data.Gis.Model.BaseObject
{
    public class TrackPlayer : IDisposable
    {
        private Timer _tmrThread = null;
        private TrackPlayerAcceleration _acceleration;

        public static string HistoryLayerName = "HistoryPlayer";

        public DateTime CurrentDateTime { get; private set; }
        public DateTime MinTime { get; private set; }
        public DateTime MaxTime { get; private set; }
        public TrackPlayerState CurrentState { get; private set; }

        public TrackPlayerDrawingType TrackDrawType 
        { 
            // Always DrawCurrentPart, whatever is wanted; there is no setter.
            get { return TrackPlayerDrawingType.DrawCurrentPart; } 
        }

        public TrackPlayerAcceleration Acceleration
        {
            get { return _acceleration; }
            // Setting this while playing restarts the timer at once with the new period; in other
            // states it takes effect at the next Play.
            set
            {
                _acceleration = value;
                if (CurrentState == TrackPlayerState.Play)
                    _tmrThread.Change(0, (int)value);
            }
        }

        /// <summary>
        /// Held for each track during a tick while that track is filtered and copied.
        /// </summary>
        public object lockObject = new object();

        public TimeSpan DiffTime
        {
            get { return MaxTime - MinTime; }
        }

        /// <summary>
        /// Played copies keyed by the same GPSPoint keys as the source. They start with no points,
        /// have a cloned style, and get their points refilled on every tick.
        /// </summary>
        public Dictionary<GPSPoint, DrawLine> TracksForPlay { get; private set; }
        private Dictionary<GPSPoint, DrawLine> _srcTracks = null;

        public TrackPlayer(Dictionary<GPSPoint, DrawLine> srcTracks, TrackPlayerAcceleration acceleration)
        {
            _srcTracks = srcTracks;
            _acceleration = acceleration;

            CurrentState = TrackPlayerState.Stop;

            MinTime = DateTime.MaxValue;
            MaxTime = DateTime.MinValue;

            TracksForPlay = new Dictionary<GPSPoint, DrawLine>();
            foreach (var tr in _srcTracks)
            {
                DrawLine dl = new DrawLine(tr.Value.ID);
                dl.Hint = tr.Value.Hint;
                dl.ID2 = tr.Value.ID2;
                dl.Label = tr.Value.Label;
                dl.Name = tr.Value.Name;
                dl.PointsVisible = tr.Value.PointsVisible;
                dl.Style = (tr.Value.Style as StyleSet).Clone();
                dl.Visible = tr.Value.Visible;
                TracksForPlay.Add(tr.Key, dl);
            }

            // The time range runs from the earliest first point to the latest last point over all
            // non-empty tracks. First and Last are taken as the start and end of each track.
            foreach (var tr in _srcTracks)
            {
                if (tr.Value.Points.Count == 0)
                    continue;
                if (tr.Value.Points.First().DateTime < MinTime)
                    MinTime = tr.Value.Points.First().DateTime;
                if (tr.Value.Points.Last().DateTime > MaxTime)
                    MaxTime = tr.Value.Points.Last().DateTime;
            }

            CurrentDateTime = MinTime;
            // The timer is created stopped; nothing plays until Play is called.
            _tmrThread = new Timer(TimerTick);
        }

        public event Action<DateTime> OnTimeChanged;
        public event Action<GPSPoint> OnNeedMove;

        public void PlayPause()
        {
            if (CurrentState == TrackPlayerState.Pause || CurrentState == TrackPlayerState.Stop)
                Play();
            else
                Pause();
        }

        public void Play()
        {
            // A due time of 0 fires the first tick at once; after that a tick fires every
            // Acceleration milliseconds.
            _tmrThread.Change(0, (int)Acceleration);
            CurrentState = TrackPlayerState.Play;
        }

        public void Pause()
        {
            // A value of -1 (Timeout.Infinite) halts the timer and keeps CurrentDateTime, so a
            // later Play resumes from the same point.
            _tmrThread.Change(-1, -1);
            CurrentState = TrackPlayerState.Pause;
        }

        public void Stop()
        {
            _tmrThread.Change(-1, -1);
            CurrentDateTime = MinTime;
            CurrentState = TrackPlayerState.Stop;
        }

        /// <summary>
        /// Clamps to the range MinTime to MaxTime. For example, a time before MinTime sets MinTime.
        /// No event is raised and the timer state is unchanged.
        /// </summary>
        public void SetTime(DateTime needTime)
        {
            if (needTime < MinTime)
            {
                CurrentDateTime = MinTime;
                return;
            }
            if (needTime > MaxTime)
            {
                CurrentDateTime = MaxTime;
                return;
            }
            CurrentDateTime = needTime;
        }

        private void TimerTick(object sender)
        {
            // The clock advances before the check. Past MaxTime the timer stops with no events
            // raised, and the player returns to the Stop state at MinTime.
            CurrentDateTime = CurrentDateTime.AddMilliseconds(1000);
            if (CurrentDateTime > MaxTime)
            {
                Stop();
                return;
            }

            bool needMove = false;
            GPSPoint movePoint = null;

            foreach (var trackInfo in _srcTracks)
            {
                lock (lockObject)
                {
                    // The filter is deferred. It runs again on each enumeration, once when the
                    // points are copied and once more in Count() below.
                    IOrderedEnumerable<GPSPoint> listPolyPnts = trackInfo.Value.Points.Where(pnt => pnt.DateTime <= CurrentDateTime).OrderBy(pnt => pnt.DateTime);
                    int currentCount = TracksForPlay[trackInfo.Key].Points.Count;
                    lock (TracksForPlay[trackInfo.Key].LockObject)
                    {
                        TracksForPlay[trackInfo.Key].Points.Clear();
                        foreach (GPSPoint pnt in listPolyPnts)
                            TracksForPlay[trackInfo.Key].Points.Add(pnt);
                        int c = TracksForPlay[trackInfo.Key].Points.Count;
                        if(c > 0)
                            if (movePoint == null || TracksForPlay[trackInfo.Key].Points[c-1].DateTime >= movePoint.DateTime)
                                movePoint = TracksForPlay[trackInfo.Key].Points[c - 1];
                        if (c > 1)
                        {
                            // Course is computed from the previous point, so only tracks with at
                            // least two visible points get a course.
                            TracksForPlay[trackInfo.Key].Points[c - 1].CalculateCourse(TracksForPlay[trackInfo.Key].Points[c - 2]);
                            TracksForPlay[trackInfo.Key].Points[c - 1].Course = TracksForPlay[trackInfo.Key].Points[c - 1].CalculatedCourse;
                        }
                    }
                    if (!needMove)
                        needMove = !(currentCount == listPolyPnts.Count());
                }
            }

            if (OnTimeChanged != null)
                OnTimeChanged(CurrentDateTime);

            if (needMove && OnNeedMove != null)
                OnNeedMove(movePoint);
        }
        private bool _disposed = false;
        /// <summary>
        /// Disposes the timer. After disposal, Play, Pause, Stop and setting Acceleration while
        /// playing would call a null timer.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_tmrThread != null)
                        _tmrThread.Dispose();
                }
                _tmrThread = null;
                _disposed = true;
            }
        }
    }
}
