// Stand-in for QuartzTypeLib, the automation interop of quartz.dll (DirectShow's filter graph
// manager), with only the members QTLP.cs calls. FilgraphManagerClass is a plain managed graph:
// RenderFile reads the file's header (StandIns.MediaProbe) and Run/Pause/Stop drive a clock.
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using StandIns;

namespace QuartzTypeLib
{
    public interface IMediaControl
    {
        void Run();
        void Pause();
        void Stop();
        void GetState(int msTimeout, out int pfs);
        void RenderFile(string strFilename);
    }

    public interface IMediaPosition
    {
        double Duration { get; }
        double CurrentPosition { get; set; }
        double Rate { set; }
    }

    public interface IMediaEventEx
    {
        void SetNotifyWindow(int hwnd, int lMsg, int lInstanceData);
    }

    public interface IVideoWindow
    {
        int Owner { set; }
        int WindowStyle { set; }
        int MessageDrain { set; }
        int Visible { set; }
        void SetWindowForeground(int Focus);
        void SetWindowPosition(int Left, int Top, int Width, int Height);
    }

    public interface IBasicVideo
    {
        double AvgTimePerFrame { get; }
        void SetSourcePosition(int Left, int Top, int Width, int Height);
        void SetDestinationPosition(int Left, int Top, int Width, int Height);
        void GetVideoSize(out int pWidth, out int pHeight);
    }

    public interface IBasicAudio
    {
        int Volume { set; }
    }

    [ComImport, Guid("56A868B1-0AD4-11CE-B03A-0020AF0BA770"), CoClass(typeof(FilgraphManagerClass))]
    public interface FilgraphManager : IMediaControl
    {
    }

    public class FilgraphManagerClass : FilgraphManager, IMediaPosition, IMediaEventEx, IVideoWindow, IBasicVideo, IBasicAudio
    {
        private const int E_INVALIDARG = unchecked((int)0x80070057);
        private const int E_FILE_NOT_FOUND = unchecked((int)0x80070002);
        private const int VFW_E_UNSUPPORTED_STREAM = unchecked((int)0x80040265);

        // Filter states as GetState reports them.
        private const int STOPPED = 0;
        private const int PAUSED = 1;
        private const int RUNNING = 2;

        private MediaProbe media;
        private int state = STOPPED;
        private double basePos;
        private double rate = 1.0;
        private readonly Stopwatch clock = new Stopwatch();

        public void RenderFile(string strFilename)
        {
            if (!File.Exists(strFilename))
                throw new COMException("File not found: " + strFilename, E_FILE_NOT_FOUND);
            // Only files whose MP4/MOV header MediaProbe can read are rendered here. DirectShow
            // also renders other formats, such as AVI, through its stock filters.
            MediaProbe probe = MediaProbe.Read(strFilename);
            if (probe == null || probe.Duration <= 0)
                throw new COMException("Unsupported stream: " + strFilename, VFW_E_UNSUPPORTED_STREAM);
            media = probe;
            state = STOPPED;
            basePos = 0;
            clock.Reset();
        }

        public void Run()
        {
            Rebase();
            state = RUNNING;
        }

        public void Pause()
        {
            Rebase();
            state = PAUSED;
        }

        public void Stop()
        {
            Rebase();
            state = STOPPED;
        }

        /// <summary>
        /// msTimeout is ignored and the state comes back at once. Unlike in DirectShow, no state
        /// change is ever still in progress here.
        /// </summary>
        public void GetState(int msTimeout, out int pfs)
        {
            pfs = state;
        }

        public double Duration
        {
            get { return media != null ? media.Duration : 0; }
        }

        public double CurrentPosition
        {
            get { return Position(); }
            set
            {
                basePos = Math.Max(0, Math.Min(value, Duration));
                clock.Restart();
            }
        }

        public double Rate
        {
            set
            {
                if (value <= 0)
                    throw new COMException("Invalid rate", E_INVALIDARG);
                Rebase();
                rate = value;
            }
        }

        // No window of the graph is drawn and no graph event is posted here: the window
        // settings and the notify window are accepted and have no effect.
        public void SetNotifyWindow(int hwnd, int lMsg, int lInstanceData)
        {
        }

        public int Owner { set { } }
        public int WindowStyle { set { } }
        public int MessageDrain { set { } }
        public int Visible { set { } }

        public void SetWindowForeground(int Focus)
        {
        }

        public void SetWindowPosition(int Left, int Top, int Width, int Height)
        {
        }

        public double AvgTimePerFrame
        {
            get { return media != null ? media.SecondsPerFrame : 0; }
        }

        public void SetSourcePosition(int Left, int Top, int Width, int Height)
        {
            // The rectangle is only checked against the frame size; nothing is cropped or drawn.
            int w, h;
            GetVideoSize(out w, out h);
            if (Left < 0 || Top < 0 || Width <= 0 || Height <= 0 || Left + Width > w || Top + Height > h)
                throw new COMException("Source rectangle outside the frame", E_INVALIDARG);
        }

        public void SetDestinationPosition(int Left, int Top, int Width, int Height)
        {
            if (Width <= 0 || Height <= 0)
                throw new COMException("Empty destination rectangle", E_INVALIDARG);
        }

        public void GetVideoSize(out int pWidth, out int pHeight)
        {
            pWidth = media != null ? media.Width : 0;
            pHeight = media != null ? media.Height : 0;
        }

        public int Volume
        {
            set
            {
                if (media == null || !media.HasAudio)
                    throw new NotImplementedException("No audio renderer in the graph");
                if (value < -10000 || value > 0)
                    throw new COMException("Volume out of range", E_INVALIDARG);
            }
        }

        // Position in seconds: frozen unless running, clamped to [0, Duration].
        private double Position()
        {
            double pos = basePos;
            if (state == RUNNING)
                pos += clock.Elapsed.TotalSeconds * rate;
            return Math.Max(0, Math.Min(pos, Duration));
        }

        private void Rebase()
        {
            basePos = Position();
            clock.Restart();
        }
    }
}
