// Stand-in for DirectShow's Filter Graph Manager (CLSID_FilterGraph) as DirectShowLib-2005 exposes it.
// RenderFile reads the clip's MP4/MOV header (StandIns.MediaProbe); nothing is decoded or drawn. Run/Pause/Stop
// form a state machine on a reference clock (a Stopwatch) that two graphs can share through Get/SetSyncSource;
// position, rate, seeking and end of stream (EC_COMPLETE) follow from that clock.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using StandIns;

namespace DirectShowLib
{
    public class FilterGraph : IGraphBuilder, IMediaControl, IMediaPosition, IMediaEventEx, IMediaFilter,
        IVideoWindow, IBasicVideo, IBasicAudio
    {
        private const int S_FALSE = 1;
        private static readonly int E_ABORT = unchecked((int)0x80004004);
        private static readonly int E_POINTER = unchecked((int)0x80004003);
        private static readonly int E_NOINTERFACE = unchecked((int)0x80004002);
        private static readonly int E_NOTIMPL = unchecked((int)0x80004001);
        private static readonly int E_INVALIDARG = unchecked((int)0x80070057);
        private static readonly int HRESULT_FILE_NOT_FOUND = unchecked((int)0x80070002);
        private static readonly int VFW_E_NOT_FOUND = unchecked((int)0x80040216);
        private static readonly int VFW_E_CANNOT_CONNECT = unchecked((int)0x80040217);
        private static readonly int VFW_E_UNSUPPORTED_STREAM = unchecked((int)0x80040265);

        private readonly List<IBaseFilter> filters = new List<IBaseFilter>();
        private readonly Queue<EventCode> events = new Queue<EventCode>();
        private MediaProbe media;
        private ReferenceClock clock = new ReferenceClock();
        private FilterState state = FilterState.Stopped;
        private double basePosition;  // position at baseTime, in seconds
        private double baseTime;      // clock time of the last state change, seek or rate change
        private double rate = 1.0;
        private bool completeSent;
        private int srcLeft, srcTop, srcWidth, srcHeight;
        private int dstLeft, dstTop, dstWidth, dstHeight;
        private int winLeft, winTop, winWidth, winHeight;

        private bool HasVideo
        {
            get { return this.media != null && this.media.Width > 0 && this.media.Height > 0; }
        }

        private double Duration
        {
            get { return this.media != null ? this.media.Duration : 0.0; }
        }

        // The position now: frozen unless running, clamped to [0, duration]. Reaching the end while running
        // queues EC_COMPLETE once.
        private double Position()
        {
            double pos = this.basePosition;
            if (this.state == FilterState.Running)
                pos += (this.clock.Seconds - this.baseTime) * this.rate;
            pos = Math.Max(0.0, Math.Min(this.Duration, pos));
            // End of stream is noticed only when some call here computes the position. A real
            // graph's renderers signal it on their own.
            if (this.state == FilterState.Running && this.Duration > 0 && pos >= this.Duration && !this.completeSent)
            {
                this.completeSent = true;
                this.events.Enqueue(EventCode.Complete);
            }
            return pos;
        }

        // Restarts the position arithmetic from the current position at the current clock time.
        private void Rebase()
        {
            this.basePosition = this.Position();
            this.baseTime = this.clock.Seconds;
        }

        // IPersist / IMediaFilter
        public int GetClassID(out Guid pClassID)
        {
            pClassID = new Guid("E436EBB3-524F-11CE-9F53-0020AF0BA770");
            return 0;
        }

        public int SetSyncSource(IReferenceClock pClock)
        {
            ReferenceClock shared = pClock as ReferenceClock;
            // Only a clock handed out by another FilterGraph is accepted. Any other
            // IReferenceClock is refused with E_NOINTERFACE.
            if (pClock != null && shared == null)
                return E_NOINTERFACE;
            this.Rebase();
            // A null clock gives a fresh clock here, whereas a real graph given no sync source
            // runs with no reference clock at all.
            this.clock = shared ?? new ReferenceClock();
            this.baseTime = this.clock.Seconds;
            return 0;
        }

        public int GetSyncSource(out IReferenceClock pClock)
        {
            pClock = this.clock;
            return 0;
        }

        // IFilterGraph / IGraphBuilder
        public int AddFilter(IBaseFilter pFilter, string pName)
        {
            if (pFilter == null)
                return E_POINTER;
            this.filters.Add(pFilter);
            return 0;
        }

        public int RemoveFilter(IBaseFilter pFilter)
        {
            return this.filters.Remove(pFilter) ? 0 : VFW_E_NOT_FOUND;
        }

        public int EnumFilters(out IEnumFilters ppEnum)
        {
            // The enumerator reads a copy of the list, so later AddFilter or RemoveFilter calls
            // never make it report VFW_E_ENUM_OUT_OF_SYNC, as a real enumerator does.
            ppEnum = new FilterEnumerator(this.filters.ToArray());
            return 0;
        }

        // No filter here has pins of its own, so no two pins can be joined.
        public int ConnectDirect(IPin ppinOut, IPin ppinIn, AMMediaType pmt)
        {
            return ppinOut == null || ppinIn == null ? E_POINTER : VFW_E_CANNOT_CONNECT;
        }

        public int Connect(IPin ppinOut, IPin ppinIn)
        {
            return this.ConnectDirect(ppinOut, ppinIn, null);
        }

        public int Disconnect(IPin ppin)
        {
            return ppin == null ? E_POINTER : S_FALSE;
        }

        public int RenderFile(string lpcwstrFile, string lpcwstrPlayList)
        {
            if (string.IsNullOrEmpty(lpcwstrFile) || !System.IO.File.Exists(lpcwstrFile))
                return HRESULT_FILE_NOT_FOUND;
            MediaProbe probe = MediaProbe.Read(lpcwstrFile);
            if (probe == null)
                return VFW_E_UNSUPPORTED_STREAM;
            // No filters are added to the graph, so EnumFilters afterwards lists only those given
            // to AddFilter. A real RenderFile inserts source, decoder and renderer filters.
            this.media = probe;
            this.basePosition = 0.0;
            this.baseTime = this.clock.Seconds;
            this.completeSent = false;
            this.srcLeft = this.srcTop = this.dstLeft = this.dstTop = 0;
            this.srcWidth = this.dstWidth = probe.Width;
            this.srcHeight = this.dstHeight = probe.Height;
            return 0;
        }

        public int Abort()
        {
            return 0;
        }

        // IMediaControl (Stop also serves IMediaFilter). Every transition completes at once.
        public int Run()
        {
            if (this.state != FilterState.Running)
            {
                this.Rebase();
                this.state = FilterState.Running;
                this.completeSent = false;
            }
            return 0;
        }

        public int Pause()
        {
            this.Rebase();
            this.state = FilterState.Paused;
            return 0;
        }

        public int Stop()
        {
            this.Rebase();
            this.state = FilterState.Stopped;
            return 0;
        }

        public int GetState(int msTimeout, out FilterState pfs)
        {
            // msTimeout is ignored because every transition has already finished, so the state
            // always comes with S_OK and never with VFW_S_STATE_INTERMEDIATE.
            this.Position();
            pfs = this.state;
            return 0;
        }

        // IMediaPosition, in seconds
        public int get_Duration(out double plength)
        {
            plength = this.Duration;
            return 0;
        }

        public int put_CurrentPosition(double llTime)
        {
            this.basePosition = Math.Max(0.0, Math.Min(this.Duration, llTime));
            this.baseTime = this.clock.Seconds;
            this.completeSent = false;
            return 0;
        }

        public int get_CurrentPosition(out double pllTime)
        {
            pllTime = this.Position();
            return 0;
        }

        public int put_Rate(double dRate)
        {
            if (!(dRate > 0))
                return E_INVALIDARG;
            this.Rebase();
            this.rate = dRate;
            return 0;
        }

        public int get_Rate(out double pdRate)
        {
            pdRate = this.rate;
            return 0;
        }

        // IMediaEvent / IMediaEventEx. Events are taken by polling GetEvent; no window is ever notified.
        public int GetEvent(out EventCode lEventCode, out IntPtr lParam1, out IntPtr lParam2, int msTimeout)
        {
            Stopwatch waited = Stopwatch.StartNew();
            this.Position();
            while (this.events.Count == 0 && (msTimeout < 0 || waited.ElapsedMilliseconds < msTimeout))
            {
                Thread.Sleep(10);
                this.Position();
            }
            lParam1 = IntPtr.Zero;  // EC_COMPLETE: S_OK
            lParam2 = IntPtr.Zero;
            if (this.events.Count == 0)
            {
                lEventCode = 0;
                return E_ABORT;
            }
            lEventCode = this.events.Dequeue();
            return 0;
        }

        public int FreeEventParams(EventCode lEvCode, IntPtr lParam1, IntPtr lParam2)
        {
            return 0;
        }

        public int SetNotifyWindow(IntPtr hwnd, int lMsg, IntPtr lInstanceData)
        {
            return 0;
        }

        // IVideoWindow: no renderer window is made; only its position is kept.
        public int put_WindowStyle(WindowStyle windowStyle)
        {
            // These IVideoWindow calls succeed even when the clip has no video, where a real graph
            // without a video renderer returns E_NOINTERFACE.
            return 0;
        }

        public int put_Visible(OABool visible)
        {
            return 0;
        }

        public int put_Owner(IntPtr owner)
        {
            return 0;
        }

        public int put_MessageDrain(IntPtr drain)
        {
            return 0;
        }

        public int SetWindowForeground(OABool focus)
        {
            return 0;
        }

        public int SetWindowPosition(int left, int top, int width, int height)
        {
            this.winLeft = left;
            this.winTop = top;
            this.winWidth = width;
            this.winHeight = height;
            return 0;
        }

        // IBasicVideo
        public int get_AvgTimePerFrame(out double pAvgTimePerFrame)
        {
            pAvgTimePerFrame = this.HasVideo ? this.media.SecondsPerFrame : 0.0;
            return this.HasVideo ? 0 : E_NOINTERFACE;
        }

        public int SetSourcePosition(int left, int top, int width, int height)
        {
            if (!this.HasVideo)
                return E_NOINTERFACE;
            if (left < 0 || top < 0 || width <= 0 || height <= 0 || left + width > this.media.Width || top + height > this.media.Height)
                return E_INVALIDARG;
            this.srcLeft = left;
            this.srcTop = top;
            this.srcWidth = width;
            this.srcHeight = height;
            return 0;
        }

        public int GetSourcePosition(out int left, out int top, out int width, out int height)
        {
            left = this.srcLeft;
            top = this.srcTop;
            width = this.srcWidth;
            height = this.srcHeight;
            return this.HasVideo ? 0 : E_NOINTERFACE;
        }

        public int SetDestinationPosition(int left, int top, int width, int height)
        {
            if (!this.HasVideo)
                return E_NOINTERFACE;
            if (width <= 0 || height <= 0)
                return E_INVALIDARG;
            this.dstLeft = left;
            this.dstTop = top;
            this.dstWidth = width;
            this.dstHeight = height;
            return 0;
        }

        public int GetVideoSize(out int pWidth, out int pHeight)
        {
            pWidth = this.HasVideo ? this.media.Width : 0;
            pHeight = this.HasVideo ? this.media.Height : 0;
            return this.HasVideo ? 0 : E_NOINTERFACE;
        }

        // A packed DIB of the full native frame: BITMAPINFOHEADER (40 bytes, 24 bpp, bottom-up, no colour table)
        // then the rows, each padded to 4 bytes. The frame is plain black. With no buffer, only the size is given.
        public int GetCurrentImage(ref int pBufferSize, IntPtr pDIBImage)
        {
            if (!this.HasVideo)
                return E_NOINTERFACE;
            int w = this.media.Width, h = this.media.Height;
            int stride = (w * 3 + 3) & ~3;
            int size = 40 + stride * h;
            if (pDIBImage == IntPtr.Zero)
            {
                pBufferSize = size;
                return 0;
            }
            if (pBufferSize < size)
                return E_INVALIDARG;
            byte[] header = new byte[40];
            BitConverter.GetBytes(40).CopyTo(header, 0);
            BitConverter.GetBytes(w).CopyTo(header, 4);
            BitConverter.GetBytes(h).CopyTo(header, 8);
            BitConverter.GetBytes((short)1).CopyTo(header, 12);
            BitConverter.GetBytes((short)24).CopyTo(header, 14);
            BitConverter.GetBytes(stride * h).CopyTo(header, 20);
            Marshal.Copy(header, 0, pDIBImage, 40);
            byte[] row = new byte[stride];
            for (int y = 0; y < h; y++)
                Marshal.Copy(row, 0, pDIBImage + 40 + y * stride, stride);
            pBufferSize = size;
            return 0;
        }

        // IBasicAudio, in 1/100 dB
        public int put_Volume(int lVolume)
        {
            if (this.media == null || !this.media.HasAudio)
                return E_NOTIMPL;
            // A volume in range is accepted but not stored.
            return lVolume < -10000 || lVolume > 0 ? E_INVALIDARG : 0;
        }

        // The graph's reference clock: seconds since it was made. Graphs given the same clock advance together.
        private sealed class ReferenceClock : IReferenceClock
        {
            private readonly Stopwatch watch = Stopwatch.StartNew();

            public double Seconds
            {
                get { return this.watch.Elapsed.TotalSeconds; }
            }
        }

        private sealed class FilterEnumerator : IEnumFilters
        {
            private readonly IBaseFilter[] items;
            private int next;

            public FilterEnumerator(IBaseFilter[] items)
            {
                this.items = items;
            }

            public int Next(int cFilters, IBaseFilter[] ppFilter, IntPtr pcFetched)
            {
                int n = 0;
                while (n < cFilters && this.next < this.items.Length)
                    ppFilter[n++] = this.items[this.next++];
                if (pcFetched != IntPtr.Zero)
                    Marshal.WriteInt32(pcFetched, n);
                return n == cFilters ? 0 : S_FALSE;
            }
        }
    }
}
