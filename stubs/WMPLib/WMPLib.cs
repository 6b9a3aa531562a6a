// Stand-in for WMPLib, the interop of Windows Media Player (wmp.dll), with only the members
// VideoPlayer.cs (nested WMPlayer) and FileTreat.cs use. Media objects take their length and
// picture size from the file's header (StandIns.MediaProbe).
using System;
using System.Runtime.InteropServices;
using StandIns;

namespace WMPLib
{
    public enum WMPPlayState
    {
        wmppsUndefined = 0,
        wmppsStopped = 1,
        wmppsPaused = 2,
        wmppsPlaying = 3,
        wmppsScanForward = 4,
        wmppsScanReverse = 5
    }

    public interface IWMPMedia
    {
        double duration { get; }
        string sourceURL { get; }
        int imageSourceWidth { get; }
        int imageSourceHeight { get; }
    }

    public interface IWMPControls
    {
        double currentPosition { get; set; }
        void play();
        void pause();
        void stop();
        void next();
        void previous();
        void playItem(IWMPMedia pIWMPMedia);
    }

    public interface IWMPControls2 : IWMPControls
    {
        void step(int lStep);
    }

    public interface IWMPSettings
    {
        int volume { get; set; }
        double rate { get; set; }
        bool autoStart { set; }
        int playCount { set; }
    }

    public interface IWMPNetwork
    {
        int encodedFrameRate { get; }
    }

    public interface IWMPPlaylist
    {
        IWMPMedia this[int lIndex] { get; }
        void appendItem(IWMPMedia pIWMPMedia);
        void clear();
    }

    [ComImport, Guid("6C497D62-8919-413C-82DB-E935FB3EC584"), CoClass(typeof(WindowsMediaPlayerClass))]
    public interface WindowsMediaPlayer
    {
        IWMPMedia newMedia(string bstrURL);
    }

    public class WindowsMediaPlayerClass : WindowsMediaPlayer
    {
        public IWMPMedia newMedia(string bstrURL)
        {
            return new Media(bstrURL);
        }
    }

    // A media item. As with WMP, a file that cannot be read still gives an item, with length 0.
    internal sealed class Media : IWMPMedia
    {
        private readonly string url;
        private readonly MediaProbe probe;

        public Media(string url)
        {
            this.url = url ?? string.Empty;
            if (this.url.Length > 0)
                probe = MediaProbe.Read(this.url);
        }

        public double duration { get { return probe != null ? probe.Duration : 0; } }
        public string sourceURL { get { return url; } }
        public int imageSourceWidth { get { return probe != null ? probe.Width : 0; } }
        public int imageSourceHeight { get { return probe != null ? probe.Height : 0; } }
        public double SecondsPerFrame { get { return probe != null ? probe.SecondsPerFrame : 0; } }
    }
}
