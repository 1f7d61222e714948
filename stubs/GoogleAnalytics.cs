// Stand-in for the analytics library GoogleAnalytics.Core (no package registry serves it), with the
// members CTGA calls. It sends nothing off the machine: each tracker keeps the hits it is sent in
// memory (Tracker.Hits); a closed tracker keeps no more.
using System;
using System.Collections.Generic;

namespace GoogleAnalytics.Core
{
    public struct Dimensions
    {
        public int Width;
        public int Height;

        public Dimensions(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }//Dimensions

    public class PlatformInfoProvider
    {
        private Dimensions screenResolution;

        public string AnonymousClientId { get; set; }
        public int? ScreenColorDepthBits { get; set; }
        public string UserAgent { get; set; }
        public string UserLanguage { get; set; }
        public Dimensions ViewPortResolution { get; set; }

        public event EventHandler ScreenResolutionChanged;

        public Dimensions ScreenResolution
        {
            get { return screenResolution; }
            set
            {
                bool changed = !screenResolution.Equals(value);
                screenResolution = value;
                if (changed && ScreenResolutionChanged != null)
                    ScreenResolutionChanged(this, EventArgs.Empty);
            }
        }
    }//PlatformInfoProvider

    /// <summary>
    /// One hit a tracker was sent: an event (Category, Action, Label, Value) or a screen view
    /// (ScreenName).
    /// </summary>
    public class Hit
    {
        public string Type;
        public string Category;
        public string Action;
        public string Label;
        public long Value;
        public string ScreenName;
    }//Hit

    public class Tracker
    {
        public readonly List<Hit> Hits = new List<Hit>();
        internal bool IsClosed = false;

        public Tracker(string trackingId)
        {
            TrackingId = trackingId;
        }

        public string TrackingId { get; private set; }
        public string AppName { get; set; }
        public string AppId { get; set; }
        public string AppVersion { get; set; }

        public void SendEvent(string category, string action, string label, long value)
        {
            if (!IsClosed)
                Hits.Add(new Hit() { Type = "event", Category = category, Action = action, Label = label, Value = value });
        }

        public void SendView(string screenName)
        {
            if (!IsClosed)
                Hits.Add(new Hit() { Type = "screenview", ScreenName = screenName });
        }
    }//Tracker

    public class TrackerManager
    {
        private readonly Dictionary<string, Tracker> trackers = new Dictionary<string, Tracker>();

        /// <summary>
        /// The provider describes the platform for hits sent off the machine, which this stand-in
        /// doesn't send.
        /// </summary>
        public TrackerManager(PlatformInfoProvider platformInfoProvider)
        {
        }

        /// <summary>
        /// The same open tracker is returned for the same ID.
        /// </summary>
        public Tracker GetTracker(string trackingId)
        {
            Tracker tracker;
            if (!trackers.TryGetValue(trackingId, out tracker))
            {
                tracker = new Tracker(trackingId);
                trackers[trackingId] = tracker;
            }
            return tracker;
        }

        public void CloseTracker(Tracker tracker)
        {
            tracker.IsClosed = true;
            trackers.Remove(tracker.TrackingId);
        }
    }//TrackerManager
}
