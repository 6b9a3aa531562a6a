// Stand-in for AxWMPLib, the ActiveX wrapper of the Windows Media Player control, with only the
// members VideoPlayer.cs (nested WMPlayer) and WMPlayer.Designer.cs use. A plain Control (not an
// AxHost) that keeps a playlist of media, a play state and a position on a clock; it draws no video.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using WMPLib;

namespace AxWMPLib
{
    public delegate void _WMPOCXEvents_MediaErrorEventHandler(object sender, _WMPOCXEvents_MediaErrorEvent e);

    /// <summary>
    /// Carries nothing here, whereas the real event arguments hold the failing media object
    /// (pMediaObject).
    /// </summary>
    public class _WMPOCXEvents_MediaErrorEvent
    {
    }

    public class AxWindowsMediaPlayer : Control, ISupportInitialize
    {
        private readonly Player player;
        private bool full;

        public event _WMPOCXEvents_MediaErrorEventHandler MediaError;
        public event EventHandler StatusChange;

        public AxWindowsMediaPlayer()
        {
            BackColor = Color.Black;
            player = new Player(OnStatusChange, OnMediaError);
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }

        // The persisted settings of the real control; nothing here reads them.
        public AxHost.State OcxState { set { } }

        public IWMPMedia currentMedia { get { return player.Current; } }
        public IWMPControls Ctlcontrols { get { return player; } }
        public WMPPlayState playState { get { return player.State; } }
        public IWMPSettings settings { get { return player; } }
        public IWMPNetwork network { get { return player; } }
        public IWMPPlaylist currentPlaylist { get { return player; } }

        public bool fullScreen
        {
            get { return full; }
            // The value is only stored; no window goes full screen.
            set { full = value; }
        }

        // Look of the real control's own UI; this one has none.
        public bool enableContextMenu { set { } }
        public bool stretchToFit { set { } }
        public string uiMode { set { } }

        public IWMPMedia newMedia(string bstrURL)
        {
            return new Media(bstrURL);
        }

        private void OnStatusChange()
        {
            if (StatusChange != null)
                StatusChange(this, EventArgs.Empty);
        }

        private void OnMediaError()
        {
            if (MediaError != null)
                MediaError(this, new _WMPOCXEvents_MediaErrorEvent());
        }
    }

    // The playlist, transport, settings and network objects of one control.
    internal sealed class Player : IWMPControls2, IWMPSettings, IWMPNetwork, IWMPPlaylist
    {
        private static readonly IWMPMedia NoMedia = new Media(null);

        private readonly List<IWMPMedia> items = new List<IWMPMedia>();
        private readonly Stopwatch clock = new Stopwatch();
        private readonly Action statusChanged;
        private readonly Action mediaError;
        private IWMPMedia current;
        private WMPPlayState state = WMPPlayState.wmppsUndefined;
        private double basePos;
        private double speed = 1.0;
        private int vol = 50;

        public Player(Action statusChanged, Action mediaError)
        {
            this.statusChanged = statusChanged;
            this.mediaError = mediaError;
        }

        // With nothing loaded the current media is an empty item (no URL, length 0).
        public IWMPMedia Current
        {
            get
            {
                Update();
                return current ?? NoMedia;
            }
        }

        public WMPPlayState State
        {
            get
            {
                Update();
                return state;
            }
        }

        public double currentPosition
        {
            get
            {
                Update();
                return Position();
            }
            set
            {
                basePos = Clamp(value);
                clock.Restart();
            }
        }

        public void play()
        {
            if (current == null || state == WMPPlayState.wmppsPlaying)
                return;
            if (current.duration <= 0)
            {
                Fail();
                return;
            }
            Rebase();
            SetState(WMPPlayState.wmppsPlaying);
        }

        public void pause()
        {
            if (state != WMPPlayState.wmppsPlaying)
                return;
            Rebase();
            SetState(WMPPlayState.wmppsPaused);
        }

        public void stop()
        {
            if (current == null)
                return;
            basePos = 0;
            clock.Reset();
            SetState(WMPPlayState.wmppsStopped);
        }

        public void next()
        {
            int i = items.IndexOf(current);
            if (i >= 0 && i + 1 < items.Count)
                Start(items[i + 1]);
        }

        public void previous()
        {
            int i = items.IndexOf(current);
            if (i > 0)
                Start(items[i - 1]);
        }

        public void playItem(IWMPMedia pIWMPMedia)
        {
            Start(pIWMPMedia);
        }

        // Moves by whole frames and leaves the player paused.
        public void step(int lStep)
        {
            if (current == null)
                return;
            Rebase();
            basePos = Clamp(basePos + lStep * FrameTime());
            SetState(WMPPlayState.wmppsPaused);
        }

        public int volume
        {
            get { return vol; }
            set { vol = Math.Max(0, Math.Min(100, value)); }
        }

        public double rate
        {
            get { return speed; }
            set
            {
                if (value <= 0)
                    return;
                Rebase();
                speed = value;
            }
        }

        // Playback starts only through play/playItem here, and each item plays once.
        public bool autoStart { set { } }
        public int playCount { set { } }

        public int encodedFrameRate
        {
            get
            {
                double spf = FrameTime();
                return spf > 0 ? (int)Math.Round(1.0 / spf) : 0;
            }
        }

        public IWMPMedia this[int lIndex] { get { return items[lIndex]; } }

        public void appendItem(IWMPMedia pIWMPMedia)
        {
            items.Add(pIWMPMedia);
            if (current == null)
            {
                current = pIWMPMedia;
                SetState(WMPPlayState.wmppsStopped);
            }
        }

        public void clear()
        {
            items.Clear();
            current = null;
            basePos = 0;
            clock.Reset();
            SetState(WMPPlayState.wmppsUndefined);
        }

        private void Start(IWMPMedia media)
        {
            current = media;
            basePos = 0;
            clock.Restart();
            if (media.duration <= 0)
            {
                Fail();
                return;
            }
            // Playback goes straight to wmppsPlaying. The real control passes through states such
            // as wmppsTransitioning, and wmppsMediaEnded at an item's end, which this enum lacks.
            state = WMPPlayState.wmppsPlaying;
            statusChanged();
        }

        private double FrameTime()
        {
            Media media = current as Media;
            return media != null ? media.SecondsPerFrame : 0;
        }

        private void Fail()
        {
            SetState(WMPPlayState.wmppsStopped);
            mediaError();
        }

        // At the end of an item the next one in the list plays; after the last one the player stops.
        private void Update()
        {
            // The end of an item is noticed only when Current, State or currentPosition is read,
            // not on a timer. StatusChange for it therefore fires inside that getter rather than
            // when the item runs out, whereas the real control raises its events by itself during
            // playback.
            if (state != WMPPlayState.wmppsPlaying || Position() < current.duration)
                return;
            int i = items.IndexOf(current);
            if (i >= 0 && i + 1 < items.Count)
            {
                Start(items[i + 1]);
            }
            else
            {
                basePos = 0;
                clock.Reset();
                SetState(WMPPlayState.wmppsStopped);
            }
        }

        private double Position()
        {
            double pos = basePos;
            if (state == WMPPlayState.wmppsPlaying)
                pos += clock.Elapsed.TotalSeconds * speed;
            return Clamp(pos);
        }

        private double Clamp(double pos)
        {
            double len = current != null ? current.duration : 0;
            return Math.Max(0, Math.Min(pos, len));
        }

        private void Rebase()
        {
            basePos = Position();
            clock.Restart();
        }

        private void SetState(WMPPlayState value)
        {
            if (state == value)
                return;
            state = value;
            statusChanged();
        }
    }
}
