// Stand-in helper: reads what a media player needs (duration, picture size, frame time, audio) from the header
// (moov box) of an MP4/MOV file. Shared by the stand-ins for DirectShow, Quartz and Windows Media Player.
using System;
using System.IO;
using System.Text;

namespace StandIns
{
    /// <summary>
    /// Reads an MP4/MOV file's header into a few public fields; Read is the only entry point and
    /// returns null on a missing file, a malformed box size, a zero duration or a caught I/O, index
    /// or argument error. ReadMoov scans the top-level boxes, where a size of 1 means a 64-bit size
    /// follows and 0 means the box runs to the end of the file, and loads the body of the first
    /// moov box. Boxes then walks that body, descending into mdia, minf and stbl. The mvhd duration
    /// is used when above zero, otherwise the longest track's. The first video track sets the
    /// picture size and frame time, and any sound track sets HasAudio.
    /// </summary>
    internal sealed class MediaProbe
    {
        public double Duration;
        public int Width;
        public int Height;
        public double SecondsPerFrame;
        public bool HasAudio;

        // Returns null when the file is missing, has no moov box, or its duration is 0.
        public static MediaProbe Read(string path)
        {
            try
            {
                byte[] moov = ReadMoov(path);
                if (moov == null)
                {
                    return null;
                }
                MediaProbe p = new MediaProbe();
                double movieDuration = 0, longestTrack = 0;
                foreach (Box box in Boxes(moov, 0, moov.Length))
                {
                    if (box.Type == "mvhd")
                    {
                        movieDuration = TimeOf(moov, box.Start, out double movieScale);
                    }
                    else if (box.Type == "trak")
                    {
                        longestTrack = Math.Max(longestTrack, p.ReadTrack(moov, box));
                    }
                }
                p.Duration = movieDuration > 0 ? movieDuration : longestTrack;
                return p.Duration > 0 ? p : null;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                return null;
            }
        }

        // Reads one trak box; returns the track's duration in seconds (mdhd).
        private double ReadTrack(byte[] b, Box trak)
        {
            string handler = null;
            int tkhdW = 0, tkhdH = 0, stsdW = 0, stsdH = 0;
            double timescale = 0, duration = 0, sttsDelta = 0;
            long sttsEntries = 0, samples = 0;
            foreach (Box box in Boxes(b, trak.Start, trak.End, "mdia", "minf", "stbl"))
            {
                int v = box.Start;
                switch (box.Type)
                {
                    case "tkhd":
                        int off = v + (b[v] == 1 ? 88 : 76);
                        tkhdW = (int)(U32(b, off) >> 16);
                        tkhdH = (int)(U32(b, off + 4) >> 16);
                        break;
                    case "mdhd":
                        duration = TimeOf(b, v, out timescale) * timescale;
                        break;
                    case "hdlr":
                        handler = handler ?? Encoding.ASCII.GetString(b, v + 8, 4); // mdia's, not minf's (MOV)
                        break;
                    case "stsd":
                        if (U32(b, v + 4) > 0 && v + 8 + 36 <= box.End)
                        {
                            stsdW = U16(b, v + 8 + 32);
                            stsdH = U16(b, v + 8 + 34);
                        }
                        break;
                    case "stts":
                        sttsEntries = U32(b, v + 4);
                        sttsDelta = sttsEntries > 0 ? U32(b, v + 12) : 0;
                        break;
                    case "stsz":
                        samples = U32(b, v + 8);
                        break;
                }
            }
            if (handler == "soun")
            {
                HasAudio = true;
            }
            else if (handler == "vide" && Width == 0)
            {
                Width = stsdW > 0 ? stsdW : tkhdW;
                Height = stsdW > 0 ? stsdH : tkhdH;
                if (timescale > 0 && sttsEntries == 1 && sttsDelta > 0)
                {
                    SecondsPerFrame = sttsDelta / timescale;
                }
                else if (timescale > 0 && samples > 0)
                {
                    SecondsPerFrame = duration / timescale / samples;
                }
            }
            return timescale > 0 ? duration / timescale : 0;
        }

        // mvhd/mdhd (v0 or v1, v = the version byte): seconds = duration / timescale.
        private static double TimeOf(byte[] b, int v, out double timescale)
        {
            timescale = b[v] == 1 ? U32(b, v + 20) : U32(b, v + 12);
            double duration = b[v] == 1 ? U64(b, v + 24) : U32(b, v + 16);
            return timescale > 0 ? duration / timescale : 0;
        }

        private static byte[] ReadMoov(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                byte[] h = new byte[16];
                long pos = 0, len = fs.Length;
                while (pos + 8 <= len)
                {
                    fs.Position = pos;
                    if (fs.Read(h, 0, 16) < 8)
                    {
                        return null;
                    }
                    long size = U32(h, 0);
                    int header = 8;
                    if (size == 1)
                    {
                        size = (long)U64(h, 8);
                        header = 16;
                    }
                    else if (size == 0)
                    {
                        size = len - pos;
                    }
                    if (size < header || pos + size > len)
                    {
                        return null;
                    }
                    if (Encoding.ASCII.GetString(h, 4, 4) == "moov")
                    {
                        byte[] moov = new byte[size - header];
                        fs.Position = pos + header;
                        int got = 0, n;
                        while (got < moov.Length && (n = fs.Read(moov, got, moov.Length - got)) > 0)
                        {
                            got += n;
                        }
                        return got == moov.Length ? moov : null;
                    }
                    pos += size;
                }
            }
            return null;
        }

        private struct Box
        {
            public string Type;
            public int Start; // first byte of the body
            public int End;
        }

        // The boxes in b[start, end), descending into the container types given.
        private static System.Collections.Generic.IEnumerable<Box> Boxes(byte[] b, int start, int end, params string[] containers)
        {
            int pos = start;
            while (pos + 8 <= end)
            {
                long size = U32(b, pos);
                int header = 8;
                if (size == 1 && pos + 16 <= end)
                {
                    size = (long)U64(b, pos + 8);
                    header = 16;
                }
                else if (size == 0)
                {
                    size = end - pos;
                }
                if (size < header || pos + size > end)
                {
                    yield break;
                }
                Box box = new Box { Type = Encoding.ASCII.GetString(b, pos + 4, 4), Start = pos + header, End = pos + (int)size };
                if (Array.IndexOf(containers, box.Type) >= 0)
                {
                    foreach (Box inner in Boxes(b, box.Start, box.End, containers))
                    {
                        yield return inner;
                    }
                }
                else
                {
                    yield return box;
                }
                pos += (int)size;
            }
        }

        private static int U16(byte[] b, int i)
        {
            return (b[i] << 8) | b[i + 1];
        }

        private static uint U32(byte[] b, int i)
        {
            return (uint)((b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]);
        }

        private static ulong U64(byte[] b, int i)
        {
            return ((ulong)U32(b, i) << 32) | U32(b, i + 4);
        }
    }
}
