// Stand-in for DirectShowLib-2005 (the .NET interop library for DirectShow): the types, interfaces and members
// DSNP.cs uses, as plain managed code with the real interface IDs. No filters are registered on this machine,
// so DsDevice finds none and DSNP builds its graphs with FilterGraph.RenderFile (FilterGraph.cs).
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace DirectShowLib
{
    public enum FilterState
    {
        Stopped = 0,
        Paused = 1,
        Running = 2
    }

    public enum PinDirection
    {
        Input = 0,
        Output = 1
    }

    [Flags]
    public enum WindowStyle
    {
        Child = 0x40000000,
        ClipChildren = 0x02000000
    }

    /// <summary>
    /// Only False is defined here, while DirectShowLib's OABool also has True, equal to -1.
    /// </summary>
    public enum OABool
    {
        False = 0
    }

    public enum EventCode
    {
        Complete = 0x01,
        VideoSizeChanged = 0x0A
    }

    /// <summary>
    /// Only the name is kept, while DirectShowLib's FilterInfo also carries pGraph, the graph the
    /// filter belongs to.
    /// </summary>
    public struct FilterInfo
    {
        public string achName;
    }

    /// <summary>
    /// Only majorType is kept, while the library's AMMediaType also has the subtype, the format
    /// type and the format block fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class AMMediaType
    {
        public Guid majorType;
    }

    public static class MediaType
    {
        public static readonly Guid Audio = new Guid("73647561-0000-0010-8000-00AA00389B71");
    }

    public static class DsUtils
    {
        // The real one frees the format block and pUnk; this AMMediaType has neither, so there is nothing to free
        // (and majorType must stay readable afterwards).
        public static void FreeAMMediaType(AMMediaType mt)
        {
        }
    }

    // A registered filter of a category. None are registered here.
    public class DsDevice
    {
        /// <summary>
        /// The constructor is private here, so no DsDevice can be made, while DirectShowLib's
        /// DsDevice takes a moniker in a public constructor.
        /// </summary>
        private DsDevice()
        {
        }

        public string Name { get; private set; }

        public IMoniker Mon { get; private set; }

        public static DsDevice[] GetDevicesOfCat(Guid category)
        {
            // The category is ignored and the array is always empty, while DirectShowLib
            // enumerates the devices of that category through the system device enumerator.
            return new DsDevice[0];
        }
    }

    // Renderer filters DSNP creates directly when the registry has none; they are only reached on its
    // filter-by-filter path, which needs registered filters, so they stay plain.
    public class VideoRenderer
    {
    }

    public class DSoundRender
    {
    }

    [Guid("0000010C-0000-0000-C000-000000000046")]
    public interface IPersist
    {
        int GetClassID(out Guid pClassID);
    }

    [Guid("56A86899-0AD4-11CE-B03A-0020AF0BA770")]
    public interface IMediaFilter : IPersist
    {
        int Stop();

        int SetSyncSource(IReferenceClock pClock);

        int GetSyncSource(out IReferenceClock pClock);
    }

    [Guid("56A86895-0AD4-11CE-B03A-0020AF0BA770")]
    public interface IBaseFilter : IMediaFilter
    {
        int EnumPins(out IEnumPins ppEnum);

        int QueryFilterInfo(out FilterInfo pInfo);
    }

    [Guid("56A86897-0AD4-11CE-B03A-0020AF0BA770")]
    public interface IReferenceClock
    {
    }

    [Guid("56A86891-0AD4-11CE-B03A-0020AF0BA770")]
    public interface IPin
    {
        int ConnectedTo(out IPin ppPin);

        int QueryDirection(out PinDirection pPinDir);

        int EnumMediaTypes(out IEnumMediaTypes ppEnum);
    }

    [Guid("56A86892-0AD4-11CE-B03A-0020AF0BA770")]
    public interface IEnumPins
    {
        int Next(int cPins, IPin[] ppPins, IntPtr pcFetched);
    }

    [Guid("56A86893-0AD4-11CE-B03A-0020AF0BA770")]
    public interface IEnumFilters
    {
        int Next(int cFilters, IBaseFilter[] ppFilter, IntPtr pcFetched);
    }

    [Guid("89C31040-846B-11CE-97D3-00AA0055595A")]
    public interface IEnumMediaTypes
    {
        int Next(int cMediaTypes, AMMediaType[] ppMediaTypes, IntPtr pcFetched);
    }

    [Guid("56A8689F-0AD4-11CE-B03A-0020AF0BA770")]
    public interface IFilterGraph
    {
        int AddFilter(IBaseFilter pFilter, string pName);

        int RemoveFilter(IBaseFilter pFilter);

        int EnumFilters(out IEnumFilters ppEnum);

        int ConnectDirect(IPin ppinOut, IPin ppinIn, AMMediaType pmt);

        int Disconnect(IPin ppin);
    }

    [Guid("56A868A9-0AD4-11CE-B03A-0020AF0BA770")]
    public interface IGraphBuilder : IFilterGraph
    {
        int Connect(IPin ppinOut, IPin ppinIn);

        int RenderFile(string lpcwstrFile, string lpcwstrPlayList);

        int Abort();
    }

    [Guid("56A868A6-0AD4-11CE-B03A-0020AF0BA770")]
    public interface IFileSourceFilter
    {
        int Load(string pszFileName, AMMediaType pmt);
    }

    [Guid("56A868B1-0AD4-11CE-B03A-0020AF0BA770")]
    public interface IMediaControl
    {
        int Run();

        int Pause();

        int Stop();

        int GetState(int msTimeout, out FilterState pfs);
    }

    [Guid("56A868B2-0AD4-11CE-B03A-0020AF0BA770")]
    public interface IMediaPosition
    {
        int get_Duration(out double plength);

        int put_CurrentPosition(double llTime);

        int get_CurrentPosition(out double pllTime);

        int put_Rate(double dRate);

        int get_Rate(out double pdRate);
    }

    [Guid("56A868B6-0AD4-11CE-B03A-0020AF0BA770")]
    public interface IMediaEvent
    {
        int GetEvent(out EventCode lEventCode, out IntPtr lParam1, out IntPtr lParam2, int msTimeout);

        int FreeEventParams(EventCode lEvCode, IntPtr lParam1, IntPtr lParam2);
    }

    [Guid("56A868C0-0AD4-11CE-B03A-0020AF0BA770")]
    public interface IMediaEventEx : IMediaEvent
    {
        int SetNotifyWindow(IntPtr hwnd, int lMsg, IntPtr lInstanceData);
    }

    [Guid("56A868B4-0AD4-11CE-B03A-0020AF0BA770")]
    public interface IVideoWindow
    {
        int put_WindowStyle(WindowStyle windowStyle);

        int put_Visible(OABool visible);

        int put_Owner(IntPtr owner);

        int put_MessageDrain(IntPtr drain);

        int SetWindowForeground(OABool focus);

        int SetWindowPosition(int left, int top, int width, int height);
    }

    [Guid("56A868B5-0AD4-11CE-B03A-0020AF0BA770")]
    public interface IBasicVideo
    {
        int get_AvgTimePerFrame(out double pAvgTimePerFrame);

        int SetSourcePosition(int left, int top, int width, int height);

        int GetSourcePosition(out int left, out int top, out int width, out int height);

        int SetDestinationPosition(int left, int top, int width, int height);

        int GetVideoSize(out int pWidth, out int pHeight);

        int GetCurrentImage(ref int pBufferSize, IntPtr pDIBImage);
    }

    [Guid("56A868B3-0AD4-11CE-B03A-0020AF0BA770")]
    public interface IBasicAudio
    {
        int put_Volume(int lVolume);
    }
}
